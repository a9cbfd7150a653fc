/*
 * Turns on push notifications for the active device: OnExecute sets PushEnabled to true through
 * MarkDevicePushNotificationsActive, and CreateNetCommand posts enable_push with no parameters.
 * Validate logs and refuses when there is no player or active device. It refuses silently when
 * push is already on. A response raises EnablePushResultEvent with this task as the sender.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class EnablePushTask : BaseTask
{

	public EnablePushTask()
	{
	}

	public event EventHandler EnablePushResultEvent;

	protected override bool OnExecute()
	{
		Player player = Player.GetCurrentPlayer();
		MarkDevicePushNotificationsActive(player);
		return true;
	}

	private void OnPlayerInitEvent(object sender, EventArgs e)
	{
		var session = GameSession.GetCurrentSession();

		if (session != null)
		{
			session.PlayerInitEvent -= OnPlayerInitEvent;
			MarkDevicePushNotificationsActive((Player)session.GetPlayer());
		}
	}

	/// <summary>
	/// Logs an error only for a null player; when the current player has no active device it
	/// returns quietly without changing anything.
	/// </summary>
	private void MarkDevicePushNotificationsActive(Player player)
	{
		//scene change
		if (player == null)
		{
			LogUtils.LogError("Player is null");
			return;
		}

		Device activeDevice = Player.GetCurrentPlayer().GetActiveDevice();

		if (activeDevice == null)
		{
			return;
		}

		activeDevice.PushEnabled = true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		return new NetCommand(CommandInterface.Player + "enable_push", builder.ToString());
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			LogUtils.LogError("Player is null");
			return false;
		}

		var device = player.GetActiveDevice();

		if (device == null)
		{
			LogUtils.LogError("No active device found");
			return false;
		}

		if (device.PushEnabled)
		{
			return false;
		}

		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		MessageQueue.Invoke(EnablePushResultEvent, this, null);
	}
}
