using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member built an outpost structure at the destination.
/// </summary>
public class OutpostCreatedAllianceNotification : AllianceNotification
{
    public string structureSubtype;
    public int destinationX;
    public int destinationY;

    public OutpostCreatedAllianceNotification( Notification notification ) : base( notification )
    {
        structureSubtype = ParseString( "structure_subtype" );
        destinationX = ParseInt( "destination_x" );
        destinationY = ParseInt( "destination_y" );
    }
}
