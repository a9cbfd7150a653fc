using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member's rally was deployed to its target.
/// </summary>
public class RallyStartAllianceNotification : RallyAllianceNotification
{
    public RallyStartAllianceNotification( Notification notification ) : base( notification )
    {
    }
}
