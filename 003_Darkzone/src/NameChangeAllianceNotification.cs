using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member changed their name; playerName holds the new name.
/// </summary>
public class NameChangeAllianceNotification : AllianceNotification
{
    public string oldName;

    public NameChangeAllianceNotification( Notification notification ) : base( notification )
    {
        oldName = ParseString( "old_name" );
    }
}
