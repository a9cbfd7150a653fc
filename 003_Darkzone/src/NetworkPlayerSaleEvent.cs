/*
 * Only the "sale" key is read, cast from the mold manager's parsed SaleMold; saleReceived stays
 * null when the event carries no sale.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// A sale the server offers the player.
/// </summary>
public class NetworkPlayerSaleEvent : AbstractNetworkEvent
{
    public Sale saleReceived;

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "sale":
                this.saleReceived = (Sale)value.ParseBaseObject<SaleMold>(moldManager);
                break;
        }
    }
}
