using BelsaNex.ClientUnity.Data;


/// <summary>
/// The battle report of a rally against an NPC location; subtype is the location's subtype.
/// </summary>
public class InteractRallyNPCAllianceNotification : InteractRallyAllianceNotification
{
    public InteractRallyNPCAllianceNotification( Notification notification ) : base( notification )
    {
    }
}
