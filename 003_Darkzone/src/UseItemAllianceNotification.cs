using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;


/// <summary>
/// A member used an alliance item. The rename item also gives the old name and the new name and
/// tag.
/// </summary>
public class UseItemAllianceNotification : AllianceNotification
{
    public Item item;
    public string oldName;
    public string newName;
    public string newTag;

    public UseItemAllianceNotification( Notification notification ) : base( notification )
    {
        item = Item.CreateItem( ParseString( "item_subtype" ) );
        oldName = ParseString( "old_name" );
        newName = ParseString( "new_name" );
        newTag = ParseString( "new_tag" );
    }
}
