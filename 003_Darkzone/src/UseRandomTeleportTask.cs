/*
 * Moves a given city to a location the server chooses, spending one city_teleport_random item.
 * Validate only checks that the player holds the item, the command posts the city uid and item
 * subtype, and the destination comes back in the response.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using LitJson;

public class UseRandomTeleportTask : UseItemTask
{
    private City city;
	
	public UseRandomTeleportTask(City city) : base("city_teleport_random", 1)
	{
        this.city = city;
	}

	public override bool Validate()
	{
		Player player = Player.GetCurrentPlayer();
		if(player == null)
		{
			return false;
		}

        if (!player.Inventory.HasItem(itemSubtype))
        {
        	return false;
        }
        
        return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var postData = new HttpPostParamBuilder();
		// The request uses the city passed in, and the response moves that same city.
		postData.AddParam( "city_uid", city.UniqueIdObject.GetUniqueId() );
        postData.AddParam( "item_subtype", itemSubtype );
		
        var command = new NetCommand(CommandInterface.City + taskCommand, postData.ToString());
		return command;
	}

    protected override bool UseItem(Player player)
    {
        // Returns true without changing the inventory; the item is taken in OnRequestReceived.
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if( player == null || player.Controller == null )
        {
            return;
        }

        JsonData fullData = request.JsonData;
        JsonData jsonData = fullData.Get("data");
        // With no data object the item is kept and the city stays put. Otherwise x and y are read
        // with LitJson's explicit int conversion before the item is taken and the city moved.
        if (jsonData != null)
        {
            int x = (int)jsonData["x"];
            int y = (int)jsonData["y"];

            player.Inventory.TakeItem(itemSubtype, 1, 0);

            player.Controller.TeleportCity(city, x, y);
        }
    }
}
