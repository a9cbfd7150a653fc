/*
 * Registers a push endpoint ARN and push token with the server by posting both to register_push.
 * OnExecute changes no local state. Validate requires a current player with an active device. It
 * refuses when the device already stores the same endpoint ARN, so an unchanged registration is
 * not resent. A response raises RegisterPushResultEvent with this task as the sender.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class RegisterPushTask : BaseTask
{
	private string snsEndpointArn;
	private string pushToken;

	public RegisterPushTask(string snsEndpointArn, string pushToken)
	{
		this.snsEndpointArn = snsEndpointArn;
		this.pushToken = pushToken;
	}

	public event EventHandler RegisterPushResultEvent;

	protected override bool OnExecute()
	{
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("sns_endpoint_arn", snsEndpointArn);
		builder.AddParam("push_token", pushToken);

		return new NetCommand(CommandInterface.Player + "register_push", builder.ToString());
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

		// This is string equality, so a null argument also matches a device whose stored ARN is
		// null.
		if (device.SnsEndpointArn == snsEndpointArn)
		{
			return false;
		}

		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		MessageQueue.Invoke(RegisterPushResultEvent, this, null);
	}
}
