using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Launches a nuke from a missile silo the player's alliance holds at a target tile. Once the
/// server accepts, the silo has one activation less, its cooldown starts, and the launch is
/// announced as a securable event.
/// </summary>
public class LaunchNukeTask : BaseTask
{
	private readonly Location location;
	private readonly int targetX;
	private readonly int targetY;

	public LaunchNukeTask(Location location, int targetX, int targetY)
	{
		this.location = location;
		this.targetX = targetX;
		this.targetY = targetY;
	}

	public override bool Validate()
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null || location == null || !player.HasAlliance())
		{
			return false;
		}
		WorldMapSilo silo = GetSilo(player);
		return silo.CanLaunchNuke() && silo.GetLeadingAllianceUid() == player.allianceUID.GetUniqueId();
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder postParams = new HttpPostParamBuilder();
		postParams.AddParam("location_uid", location.UniqueId);
		postParams.AddParam("x", targetX);
		postParams.AddParam("y", targetY);
		return new NetCommand(CommandInterface.Realm + "nuke", postParams.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}
		location.Activates--;
		location.LastActivateTime = TimerManager.GetServerTimeSeconds();
		PlayerEvents.FireSecurableEvent(new SecurableEventArgs(SecurableEventType.LaunchNuke, GetSilo(player), targetX, targetY));
	}

	private WorldMapSilo GetSilo(Player player)
	{
		long realmUid = player.realmUID.GetUniqueId();
		WorldMapSecurableController controller = WorldMapSecurableController.Get(realmUid);
		WorldMapSilo silo = controller != null ? controller.GetSilo(location) : null;
		return silo ?? new WorldMapSilo(location, realmUid);
	}
}
