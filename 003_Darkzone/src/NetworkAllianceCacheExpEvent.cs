/*
 * Parses a network event whose only read key is "xp", cast from JSON to int; other keys are
 * ignored and xp stays 0 when absent.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using BelsaNex.ClientUnity.Data;

public class NetworkAllianceCacheExpEvent : AbstractNetworkEvent
{
    public int xp = 0;

    public NetworkAllianceCacheExpEvent()
    {
    }

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "xp":
            {
                this.xp = (int)value;
            } break;
        }
    }
}
