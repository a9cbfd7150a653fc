using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientFramework.Utils;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// A change in a realm that the server reports ("new", "remove", "change" or "territory") for the
/// grids it intersects. The location, or the player with the city or march, comes along when the
/// change carries one; dataResult tells which.
/// </summary>
public class NetworkRealmEvent : IJsonDataParser
{
	public long realmUid = -1;
	public string type = "";
	public GridNodeMold[] intersects;
	public long locationUid = -1;
	public long cityUid = -1;
	public long playerUid = -1;
	public long marchId = -1;
	public RealmLoadResult dataResult = RealmLoadResult.None;

	private Location location;
	private Player player;

	public void ParseKey(MoldManager moldManager, string key, JsonData value)
	{
		switch (key)
		{
			case "realm_uid":
				realmUid = value.GetLong();
				break;
			case "type":
				type = (string)value;
				break;
			case "intersects":
				intersects = value.ParseBaseObjectArray<GridNodeMold>(moldManager);
				break;
			case "location_uid":
				locationUid = value.GetLong();
				break;
			case "city_uid":
				cityUid = value.GetLong();
				break;
			case "player_uid":
				playerUid = value.GetLong();
				break;
			case "march_id":
				marchId = value.GetLong();
				break;
			case "location":
				location = (Location)moldManager.MergeWithMold<LocationMold>(value);
				break;
			case "player":
				player = (Player)moldManager.MergeWithMold<PlayerMold>(value);
				break;
		}
		dataResult = location != null ? RealmLoadResult.Location
			: player != null && marchId >= 0 ? RealmLoadResult.March
			: player != null ? RealmLoadResult.City
			: RealmLoadResult.None;
	}

	public Location GetLocation()
	{
		return location;
	}

	public Player GetPlayer()
	{
		return player;
	}

	public City GetCity()
	{
		return player != null ? player.GetCity(cityUid) : null;
	}

	public March GetMarch()
	{
		return player != null ? player.GetMarch(marchId) : null;
	}
}
