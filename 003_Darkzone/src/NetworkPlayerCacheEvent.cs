using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// A cache the player receives ("player_cache"), e.g. from an alliance member.
/// </summary>
public class NetworkPlayerCacheEvent : AbstractNetworkEvent
{
    public Cache Cache { get; private set; }

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "cache":
                this.Cache = (Cache)value.ParseBaseObject<CacheMold>(moldManager);
                break;
        }
    }
}
