using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member created a rally: the rally city, its target and how many units it takes for how long.
/// The other rally notifications carry the same rally values.
/// </summary>
public class RallyAllianceNotification : AllianceNotification
{
    public long realmUid;
    public long cityUid;
    public int cityX;
    public int cityY;
    public string targetType;
    public int targetX;
    public int targetY;
    public string targetName;
    public int capacity;
    public int seconds;

    public RallyAllianceNotification( Notification notification ) : base( notification )
    {
        realmUid = ParseLong( "realm_uid" );
        cityUid = ParseLong( "city_uid" );
        cityX = ParseInt( "city_x" );
        cityY = ParseInt( "city_y" );
        targetType = ParseString( "target_type" );
        targetX = ParseInt( "target_x" );
        targetY = ParseInt( "target_y" );
        targetName = ParseString( "target_name" );
        capacity = ParseInt( "capacity" );
        seconds = ParseInt( "seconds" );
    }
}
