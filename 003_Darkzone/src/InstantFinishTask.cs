using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

/// <summary>
/// Finishes a structure, research, production queue or mission timer for free, when its remaining
/// time is within the player's instant finish allowance (base plus VIP).
/// </summary>
public class InstantFinishTask : BaseTask
{
	protected const string taskCommand = "instant_complete";

	private IBoost boostable;

	public InstantFinishTask(IBoost boostable)
	{
		this.boostable = boostable;
	}

	public override bool Validate()
	{
		Player player = Player.GetCurrentPlayer();

		if (player == null || boostable == null)
		{
			return false;
		}

		GameTimer timer = boostable.GetTimer();

		if (timer == null || timer.IsCompleted())
		{
			return false;
		}

		return player.CheckInstantFinish(timer.GetTimeRemaining());
	}

	protected override bool OnExecute()
	{
		// Completing the timer runs its own completion (an upgrade levels up, a queue hands out
		// its units) before the server is told.
		boostable.GetTimer().Complete();
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();

		switch (boostable.GetBoostType())
		{
			case BoostType.Structure:
				UniqueIdObject structureUidObject = ((Structure)boostable).GetUidObject();
				builder.AddParam("structure_uid", structureUidObject.HasUniqueId() ?
					structureUidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
				NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, builder.ToString());

				if (!structureUidObject.HasUniqueId())
				{
					command.Prerequisite = new UniqueIdPrerequisite(command, structureUidObject);
				}

				return command;
			case BoostType.Research:
				builder.AddParam("research_subtype", ((Research)boostable).Subtype);
				return new NetCommand(CommandInterface.Research + taskCommand, builder.ToString());
			case BoostType.Mission:
				builder.AddParam("mission_id", Player.GetCurrentPlayer().GetMissions().IndexOf((Mission)boostable));
				return new NetCommand(CommandInterface.Mission + taskCommand, builder.ToString());
		}

		builder.AddParam("city_uid", Player.GetCurrentHome().UniqueIdObject.GetUniqueId());
		builder.AddParam("productionqueue_subtype", ((ProductionQueue)boostable).Subtype);
		return new NetCommand(CommandInterface.City + taskCommand, builder.ToString());
	}
}
