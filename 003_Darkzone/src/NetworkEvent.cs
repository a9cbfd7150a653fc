using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;

/// <summary>
/// A network event of a type that carries no data of its own (a kick, a shutdown, a notification
/// whose content comes with its notification event): only its key, type and times are read.
/// </summary>
public class NetworkEvent : AbstractNetworkEvent
{
	protected override void ParseData(MoldManager moldManager, string key, JsonData value)
	{
	}
}
