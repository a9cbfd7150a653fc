using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member's rally has completed.
/// </summary>
public class RallyCompleteAllianceNotification : RallyAllianceNotification
{
    public RallyCompleteAllianceNotification( Notification notification ) : base( notification )
    {
    }
}
