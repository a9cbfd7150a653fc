/*
 * Sends four Adjust names (network, campaign, ad group and creative) to set_adjust for the current
 * player. Nothing changes locally, and Validate only requires a current player.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class SetAdjustTask : BaseTask
{
	private string networkName;
	private string campaignName;
	private string adgroupName;
	private string creativeName;

	public SetAdjustTask(string networkName, string campaignName, string adgroupName, string creativeName)
	{
		// Null names become empty strings, so all four parameters are always posted as strings; a
		// null creativeName, for example, is sent as an empty adjust_creative_name.
		this.networkName = networkName == null ? string.Empty : networkName;
		this.campaignName = campaignName == null ? string.Empty : campaignName;
		this.adgroupName = adgroupName == null ? string.Empty : adgroupName;
		this.creativeName = creativeName == null ? string.Empty : creativeName;
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("adjust_network_name", networkName);
		builder.AddParam("adjust_campaign_name", campaignName);
		builder.AddParam("adjust_adgroup_name", adgroupName);
		builder.AddParam("adjust_creative_name", creativeName);

		return new NetCommand(CommandInterface.Player + "set_adjust", builder.ToString());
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
}
