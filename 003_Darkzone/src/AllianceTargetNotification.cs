/*
 * Reads the target uid and name from the notification; the rank notification builds on these two
 * fields.
 */
using BelsaNex.ClientUnity.Data;


public class AllianceTargetNotification : AllianceNotification
{
    public long targetUid;
    public string targetName;

    public AllianceTargetNotification( Notification notification ) : base( notification )
    {
        targetUid = ParseLong( "target_uid" );
        targetName = ParseString( "target_name" );
    }
}
