using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;

/// <summary>
/// Units of the player stationed at another player's location were killed
/// ("player_stationed_unit"): the location's owner and coordinates, and the kills by unit subtype.
/// </summary>
public class NetworkStationedUnitsEvent : AbstractNetworkEvent
{
    public long playerUid;
    public int x;
    public int y;
    public Dictionary<string, long> units = new Dictionary<string, long>();

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "player":
                this.playerUid = value.GetLong();
                break;
            case "x":
                this.x = value.GetInt();
                break;
            case "y":
                this.y = value.GetInt();
                break;
            case "units":
                foreach (string subtype in value.Keys)
                {
                    this.units[subtype] = value[subtype].GetLong();
                }
                break;
        }
    }
}
