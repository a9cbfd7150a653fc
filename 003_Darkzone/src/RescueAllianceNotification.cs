using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member rescued the hero of another member, the owner.
/// </summary>
public class RescueAllianceNotification : AllianceNotification
{
    public long ownerUid;
    public string ownerName;
    public MarchHero hero;

    public RescueAllianceNotification( Notification notification ) : base( notification )
    {
        ownerUid = ParseLong( "owner_uid" );
        ownerName = ParseString( "owner_name" );
        hero = new MarchHero( ParseLong( "hero_uid" ), ParseString( "hero_name" ), ParseLong( "hero_xp" ), ParseInt( "hero_icon" ), ownerUid, ownerName );
    }
}
