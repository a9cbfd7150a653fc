/*
 * Posts the given advertising id to set_advertising_id. Validate requires a current player, and
 * OnExecute changes no local state.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class SetAdvertisingIdTask : BaseTask
{
	private string advertisingId;

	public SetAdvertisingIdTask(string advertisingId)
	{
		this.advertisingId = advertisingId;
	}

	public event EventHandler SetAdvertisingIdResultEvent;

	protected override bool OnExecute()
	{
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("advertising_id", advertisingId);

		return new NetCommand(CommandInterface.Player + "set_advertising_id", builder.ToString());
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		Player currentPlayer = Player.GetCurrentPlayer();

		// If the current player is gone when the response arrives, SetAdvertisingIdResultEvent is
		// not raised at all.
		if (currentPlayer == null)
		{
			//scene change
			return;
		}

		MessageQueue.Invoke(SetAdvertisingIdResultEvent, this, null);
	}
}
