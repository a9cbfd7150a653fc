/*
 * Copies the nap_alliance uid, name and tag from the notification into public fields, once, at
 * construction.
 */
using BelsaNex.ClientUnity.Data;


public class AddedNapAllianceNotification : AllianceNotification
{
    public long napAllianceUid;
    public string napAllianceName;
    public string napAllianceTag;

    public AddedNapAllianceNotification( Notification notification ) : base( notification )
    {
        napAllianceUid = ParseLong( "nap_alliance_uid" );
        napAllianceName = ParseString( "nap_alliance_name" );
        napAllianceTag = ParseString( "nap_alliance_tag" );
    }
}
