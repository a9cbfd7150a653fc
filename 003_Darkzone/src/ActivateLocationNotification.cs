/*
 * Copies one alliance notification's subtype, from and target coordinates, target uid and name,
 * action and title subtype into public fields. All reading happens once, in the constructor,
 * through the inherited Parse helpers and the notification's named keys.
 */
using BelsaNex.ClientUnity.Data;


public class ActivateLocationNotification : AllianceNotification
{
    public string locationSubtype;
    public int fromX;
    public int fromY;
    public int targetX;
    public int targetY;
    public long targetUid;
    public string targetName;
    public string action;
    public string titleSubtype;

    public ActivateLocationNotification( Notification notification ) : base( notification )
    {
        locationSubtype = ParseString( "subtype" );
        fromX = ParseInt( "from_x" );
        fromY = ParseInt( "from_y" );
        targetX = ParseInt( "target_x" );
        targetY = ParseInt( "target_y" );
        targetUid = ParseLong( "target_uid" );
        targetName = ParseString( "target_name" );
        action = ParseString( "action" );
        titleSubtype = ParseString( "title_subtype" );
    }
}
