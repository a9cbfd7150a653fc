using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;

/// <summary>
/// The server signed in a third-party account for the player ("player_third_party"); code is the
/// third-party code the link was started with.
/// </summary>
public class NetworkPlayerThirdPartyEvent : AbstractNetworkEvent
{
    public string code;

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "code":
                this.code = value.GetString();
                break;
        }
    }
}
