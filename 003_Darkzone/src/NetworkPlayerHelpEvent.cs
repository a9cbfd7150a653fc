using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;

/// <summary>
/// An alliance member helped with a help request ("player_help"): the request's id, the helper
/// and the player whose request was helped.
/// </summary>
public class NetworkPlayerHelpEvent : AbstractNetworkEvent
{
    public long HelpRequestID { get; private set; }
    public long PlayerUID { get; private set; }
    public string PlayerName { get; private set; }
    public long HelpPlayerUid { get; private set; }

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "id":
                this.HelpRequestID = value.GetLong();
                break;
            case "player":
                this.PlayerUID = value.GetLong();
                break;
            case "_player_name":
                this.PlayerName = value.GetString();
                break;
            case "help_player":
                this.HelpPlayerUid = value.GetLong();
                break;
        }
    }
}
