using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member's rally was cancelled before it was deployed.
/// </summary>
public class RallyCancelAllianceNotification : RallyAllianceNotification
{
    public RallyCancelAllianceNotification( Notification notification ) : base( notification )
    {
    }
}
