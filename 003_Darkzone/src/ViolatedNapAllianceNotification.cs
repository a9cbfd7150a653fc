using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member attacked a player of an alliance that has a non-aggression pact with this one.
/// </summary>
public class ViolatedNapAllianceNotification : AllianceNotification
{
    public long napAllianceUid;
    public string napAllianceName;
    public string napAllianceTag;
    public long targetUid;
    public string targetName;

    public ViolatedNapAllianceNotification( Notification notification ) : base( notification )
    {
        napAllianceUid = ParseLong( "nap_alliance_uid" );
        napAllianceName = ParseString( "nap_alliance_name" );
        napAllianceTag = ParseString( "nap_alliance_tag" );
        targetUid = ParseLong( "target_uid" );
        targetName = ParseString( "target_name" );
    }
}
