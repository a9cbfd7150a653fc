using BelsaNex.ClientUnity.Data;


/// <summary>
/// Alliance notification that a non-aggression pact with another alliance was ended. An empty
/// name means that alliance was disbanded.
/// </summary>
public class RemovedNapAllianceNotification : AllianceNotification
{
    public long napAllianceUid;
    public string napAllianceName;
    public string napAllianceTag;

    public RemovedNapAllianceNotification( Notification notification ) : base( notification )
    {
        napAllianceUid = ParseLong( "nap_alliance_uid" );
        napAllianceName = ParseString( "nap_alliance_name" );
        napAllianceTag = ParseString( "nap_alliance_tag" );
    }
}
