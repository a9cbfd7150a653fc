using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member teleported their main facility to the destination.
/// </summary>
public class TeleportAllianceNotification : AllianceNotification
{
    public int destinationX;
    public int destinationY;

    public TeleportAllianceNotification( Notification notification ) : base( notification )
    {
        destinationX = ParseInt( "destination_x" );
        destinationY = ParseInt( "destination_y" );
    }
}
