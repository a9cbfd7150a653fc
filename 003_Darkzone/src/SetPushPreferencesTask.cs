/*
 * Sends push preferences for the active device: OnExecute writes the value onto the device at
 * once, and CreateNetCommand posts it to set_push_preferences. Validate logs and refuses when
 * there is no player or active device. It also refuses while push is disabled, so preferences are
 * only set while push is on. A response raises SetPushPreferencesResultEvent with this task as the
 * sender.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class SetPushPreferencesTask : BaseTask
{
	/// <summary>
	/// Passed through unchanged both to the device and to the request.
	/// </summary>
	private long pushPreferences;

	public SetPushPreferencesTask(long pushPreferences)
	{
		this.pushPreferences = pushPreferences;
	}

	public event EventHandler SetPushPreferencesResultEvent;

	protected override bool OnExecute()
	{
		Player player = Player.GetCurrentPlayer();
		player.GetActiveDevice().PushPreferences = pushPreferences;
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("push_preferences", pushPreferences);

		return new NetCommand(CommandInterface.Player + "set_push_preferences", builder.ToString());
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
		MessageQueue.Invoke(SetPushPreferencesResultEvent, this, null);
	}
}
