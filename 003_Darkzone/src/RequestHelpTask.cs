/*
 * Asks the player's alliance for help with a running timer on a structure, research or production
 * queue. Validate requires an alliance, a boostable and a timer that allows alliance help.
 * OnExecute calls RequestAllianceHelp on that timer, and CreateNetCommand picks the command
 * interface and parameters from the boost type. The response's help_request_id is stored on the
 * boostable and recorded as a new AllianceHelpRequest in the player's NetworkAlliance, after which
 * an alliance event announces it.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Time;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;

using LitJson;

using MeltaTro.Data;

public class RequestHelpTask: BaseTask
{
	/// <summary>
	/// One command name, shared by the structure, research and city interfaces.
	/// </summary>
	protected const string taskCommand = "request_help";

	private IBoost boostable;

	public RequestHelpTask(IBoost boostable)
	{
		this.boostable = boostable;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		if (!player.HasAlliance())
		{
			LogUtils.LogError("Attempted to request help, but player is not in an alliance.");
			return false;
		}

		if (boostable == null)
		{
			return false;
		}

		GameTimer timer = boostable.GetTimer();

		if (timer == null || !timer.IsAllianceHelpAllowed())
		{
			return false;
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		// Any boost type other than Structure or Research is cast to ProductionQueue; that cast
		// throws InvalidCastException for any other IBoost implementation.
		if (boostable.GetBoostType() == BoostType.Structure)
		{
			return GetStructureCommand((Structure)boostable);
		}
		else if (boostable.GetBoostType() == BoostType.Research)
		{
			return GetResearchCommand((Research)boostable);
		}

		return GetProductionQueueCommand((ProductionQueue)boostable);
	}

	private NetCommand GetStructureCommand(Structure structure)
	{
		var builder = new HttpPostParamBuilder();

		UniqueIdObject structureUidObject = structure.GetUidObject();
		// A structure with no unique id yet sends UniqueIdTag instead, and the command gets a
		// UniqueIdPrerequisite tied to itself and that uid object.
		builder.AddParam("structure_uid", structureUidObject.HasUniqueId() ?
			structureUidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
		NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, builder.ToString());
		command.RecoverableSyncError = true;

		if (!structureUidObject.HasUniqueId()) {
			command.Prerequisite = new UniqueIdPrerequisite(command, structureUidObject);
		}

		return command;
	}

	private NetCommand GetResearchCommand(Research research)
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("research_subtype", research.Subtype);
		return new NetCommand(CommandInterface.Research + taskCommand, builder.ToString())
		{
			RecoverableSyncError = true
		};
	}

	private NetCommand GetProductionQueueCommand(ProductionQueue productionQueue)
	{
		var currentHome = Player.GetCurrentHome();
		var builder = new HttpPostParamBuilder();
		// Production queues are addressed through the current home city's uid plus the queue
		// subtype.
		builder.AddParam("city_uid", currentHome.UniqueIdObject.GetUniqueId());
		builder.AddParam("productionqueue_subtype", productionQueue.Subtype);
		return new NetCommand(CommandInterface.City + taskCommand, builder.ToString())
		{
			RecoverableSyncError = true
		};
	}

	protected override bool OnExecute()
	{
		GameTimer gameTimer = boostable.GetTimer();
		gameTimer.RequestAllianceHelp();
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		if (currentPlayer == null)
		{
			//scene change
			return;
		}

		JsonData responseRoot = request.JsonData;
		var data = responseRoot.Get ("data");
		if (data != null)
		{
			Alliance alliance = currentPlayer.NetworkAlliance;

			long helpRequestId = data["help_request_id"].GetLong();
			boostable.HelpRequestId = helpRequestId;
            AllianceHelpRequestMold orderMold = new AllianceHelpRequestMold()
            {
                id = helpRequestId,
                subtype = GetSubtype(),
                player = currentPlayer.UniqueId,
                limit = (int)currentPlayer.GetStatValue("help_request_maximum_helpers")
            };
            AllianceHelpRequest order = (AllianceHelpRequest)orderMold;
            alliance.helpRequests.Add(order);
			PlayerEvents.FireAllianceEvent(new AllianceHelpRequestEventArgs(alliance, AllianceEventType.HelpRequested, order));
		}
		else
		{
			LogUtils.LogWarning("No data attached to response");
		}
	}

	/// <summary>
	/// Mirrors the dispatch in CreateNetCommand: the same default case maps every other boost type
	/// to production_queue.
	/// </summary>
	protected string GetSubtype()
	{
		switch (boostable.GetBoostType())
		{
			case BoostType.Structure:
				return "structure";
			case BoostType.Research:
				return "research";
			default:
				return "production_queue";
		}
	}
}
