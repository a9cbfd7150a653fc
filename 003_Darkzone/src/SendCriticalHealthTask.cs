/*
 * Server task that reports the critical-health event. CreateNetCommand posts
 * required_event=facility_zeroed to the player update_sales command, Validate rejects the task
 * when there is no current player, and OnExecute does no local work.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;

public class SendCriticalHealthTask : BaseTask
{
	public SendCriticalHealthTask() {
	}
	
	override protected bool OnExecute()
	{
		return true;
	}

	override protected BelsaNex.ClientFramework.Net.Command.NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder sb = new HttpPostParamBuilder();
		sb.AddParam("required_event", "facility_zeroed");
		
		return new NetCommand(CommandInterface.Player + "update_sales", sb.ToString(), false);
	}

	public override bool Validate()
	{
		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		if (player == null)
		{
			return false;
		}

		return true;
	}
}
