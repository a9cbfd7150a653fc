/*
 * Adds a sale received from the network to the current player and raises a sale-added event; with
 * no current player the event is dropped.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;

public class PlayerSaleEventProcessor : INetEventProcessor
{
	public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
	{
		NetworkPlayerSaleEvent saleEvent = (NetworkPlayerSaleEvent)networkEvent;

		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		player.AddSale(saleEvent.saleReceived);
		PlayerEvents.FireSaleAdded(saleEvent.saleReceived);
	}
}
