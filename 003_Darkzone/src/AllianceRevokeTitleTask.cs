/*
 * Revokes an alliance location title held by another player at a mothership that the current
 * player's alliance has captured. Validate requires an alliance rank with
 * AllianceLocationTitlePermission, the capture, and a title on the current player that is past its
 * lock time. CreateNetCommand posts the location, target and title subtype. On success the
 * target's title is cleared, both on the passed Player and on the cached player with the same uid.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Time;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceRevokeTitleTask : BaseTask
{
	private readonly Location location;
	private readonly Player targetPlayer;
	private readonly string titleSubtype;

	public AllianceRevokeTitleTask(Location location, Player targetPlayer, string titleSubtype)
	{
		this.location = location;
		this.targetPlayer = targetPlayer;
		this.titleSubtype = titleSubtype;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null || location == null || targetPlayer == null ||
			!player.HasAlliance() || !player.AllianceRank.HasPermission(
				Alliance.AllianceLocationTitlePermission))
		{
			return false;
		}

		if (location == null || !location.IsMotherShip())
		{
			return false;
		}

		if (!location.IsMotherShipCapturedBy(player.allianceUID.GetUniqueId()))
		{
			return false;
		}

		if (player.Title == null)
		{
			return false;
		}

		// The current player's own title must have been granted at least the lock time ago: with
		// server time 1000 and lock time 300, a GrantedTime of 800 is refused (800 > 700) and one
		// of 650 is allowed.
		if (player.Title.GrantedTime >
			TimerManager.GetServerTimeSeconds() - AllianceUtils.GetTitleLockTime())
		{
			return false;
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();
		builder.AddParam("location_uid", location.UniqueId);
		builder.AddParam("target_uid", targetPlayer.UniqueId);
		builder.AddParam("title_subtype", titleSubtype);

		return new NetCommand(CommandInterface.Alliance + "activate_location_revoke", builder.ToString())
		{
			RecoverableSyncError = true
		};
		}

	protected override bool OnExecute()
	{
		//is not completely local
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		base.OnRequestReceived(request);

		targetPlayer.Title = null;
		PlayerUtils.ModifyCachedPlayer(targetPlayer.UniqueId, delegate(Player cachedPlayer)
		{
			cachedPlayer.Title = null;
		});
	}
}
