/*
 * Copies a target uid and name, city coordinates and a structure uid from the notification. Unlike
 * the location notification, the coordinates here are parsed as long, not int.
 */
using BelsaNex.ClientUnity.Data;


public class AllyUpgradeAllianceNotification : AllianceNotification
{
    public long targetUid;
    public string targetName;
    public long cityX;
    public long cityY;
    public long structureUid;

    public AllyUpgradeAllianceNotification( Notification notification ) : base( notification )
    {
        targetUid = ParseLong( "target_uid" );
        targetName = ParseString( "target_name" );
        cityX = ParseLong( "city_x" );
        cityY = ParseLong( "city_y" );
        structureUid = ParseLong( "structure_uid" );
    }
}
