using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;

/// <summary>
/// A private message the server pushes ("player_message"), sent to or by the player.
/// </summary>
public class NetworkMessageEvent : AbstractNetworkEvent
{
    public MessageMold messageMold;

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "message":
                this.messageMold = value.ParseBaseObject<MessageMold>(moldManager);
                break;
        }
    }
}
