/*
 * Turns off push notifications for the active device: OnExecute marks the device as not
 * push-enabled, and CreateNetCommand posts disable_push with no parameters. Validate logs an error
 * and refuses when there is no player or active device. It also refuses when push is already off,
 * so a repeated disable sends nothing. A response raises EnablePushResultEvent with this task as
 * the sender.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class DisablePushTask : BaseTask
{

	public DisablePushTask()
	{
	}

	public event EventHandler EnablePushResultEvent;

	protected override bool OnExecute()
	{
		Device activeDevice = Player.GetCurrentPlayer ().GetActiveDevice ();
		activeDevice.PushEnabled = false;
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		return new NetCommand(CommandInterface.Player + "disable_push", builder.ToString());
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

		if (!device.PushEnabled)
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
