using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// Tells that an alliance help request is gone (answered in full or expired), by its id.
/// </summary>
public class NetworkAllianceHelpRemoveEvent : AbstractNetworkEvent
{
    public long HelpRequestID { get; private set; }

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "id":
            {
                this.HelpRequestID = value.GetLong();
            } break;
        }
    }
}
