/*
 * Reads only the "alliance_help_request" key and ignores all others; AllianceHelpRequest stays
 * null if that key never arrives.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// A new help request of an alliance member ("alliance_help").
/// </summary>
public class NetworkAllianceHelpEvent : AbstractNetworkEvent
{
    public AllianceHelpRequest AllianceHelpRequest { get; private set; }

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "alliance_help_request":
                // The parsed mold is cast to AllianceHelpRequest, so the mold manager must yield
                // that type.
                this.AllianceHelpRequest = (AllianceHelpRequest)value.ParseBaseObject<AllianceHelpRequestMold>(moldManager);
                break;
        }
    }
}
