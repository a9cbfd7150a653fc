/*
 * Adds a non-aggression pact with another alliance. OnExecute records the pact at once on the
 * current player's NetworkAlliance, using the target's uid, name, tag and realm. CreateNetCommand
 * posts the same uid to add_nap_alliance. Validate refuses when there is no current player or when
 * the target is the player's own alliance.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceNapAddTask : BaseTask
{
	private readonly long allianceUid;
	private readonly Alliance alliance;

	public AllianceNapAddTask(Alliance alliance)
	{
		// The uid is read here from the passed alliance, so a null alliance throws at
		// construction.
		this.allianceUid = alliance.GetUniqueIdObject().GetUniqueId();
		this.alliance = alliance;
	}

	protected override bool OnExecute()
	{
		var player = Player.GetCurrentPlayer();
		player.NetworkAlliance.AddNapAlliance(allianceUid, alliance.Name, alliance.Tag, alliance.RealmUid);
		return true;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		if (player.HasAlliance() && player.allianceUID.GetUniqueId() == allianceUid)
		{
			LogUtils.LogWarning("Unable to add NAP alliance as it is your current alliance.");
			return false;
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();
		builder.AddParam("alliance_uid", allianceUid);

		return new NetCommand(CommandInterface.Alliance + "add_nap_alliance", builder.ToString());
	}
}
