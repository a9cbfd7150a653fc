/*
 * Server task that reports a currency shortage through the same player update_sales command as the
 * critical-health task. The event name is the subtype with _shortage appended, so a gold subtype
 * posts gold_shortage. Validate fails when there is no current player.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;

public class SendCurrencyShortageTask : BaseTask
{
	private string currencySubtype;

	public SendCurrencyShortageTask(string currencySubtype) {
		this.currencySubtype = currencySubtype;
	}
	
	override protected bool OnExecute()
	{
		return true;
	}

	override protected BelsaNex.ClientFramework.Net.Command.NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder sb = new HttpPostParamBuilder();
		sb.AddParam("required_event", this.currencySubtype + "_shortage");
		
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
