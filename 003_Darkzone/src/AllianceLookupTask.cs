/*
 * Fetches one alliance's details from the server, reports them to listeners and, when the alliance
 * is the current player's own, stores it as the player's network alliance. Validate requires a
 * current player and a positive uid. The response's result object is merged into an Alliance
 * through AllianceMold, and the data._invited flag is copied onto it. AllianceReceived listeners
 * get that Alliance. They get null when the result is missing or not an object, or when the
 * request fails with an error that is not a retry error.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using LitJson;

using MeltaTro.Data;

public class AllianceLookupTask : BaseTask
{
	private readonly long allianceUid;

	public EventHandler AllianceReceived;

    /// <summary>
    /// Location of the optional invitation flag; it is read only after the result object has parsed
    /// into an Alliance.
    /// </summary>
    public static readonly JsonPath InvitedPath = new JsonPath("data", "_invited");

    public AllianceLookupTask(long allianceUid) {
		this.allianceUid = allianceUid;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		if (allianceUid <= 0)
		{
			return false;
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("lookup_uid", allianceUid);

		return new NetCommand(CommandInterface.Alliance + "lookup", builder.ToString());
	}

	protected override bool OnExecute()
	{
		//is not completely local
		return true;
	}

	protected override void OnRequestFailed(NetCommandRequest request)
	{
		// Retry errors end here without raising AllianceReceived, while every other failure
		// reports null to listeners.
		if (ErrorUtils.IsRetryError(request.Error))
		{
			return;
		}
		MessageQueue.Invoke(this.AllianceReceived, null);
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		var root = request.JsonData;
		JsonData resultPath = JsonPath.ResultPath.Get(root);
		Alliance alliance = null;
		if(resultPath != null && resultPath.IsObject) {
			alliance = (Alliance)MoldManager.Get ().MergeWithMold<AllianceMold>(resultPath);
			var invitedPath = InvitedPath.Get(root);
			if (invitedPath != null)
			{
				alliance.InvitedPlayer = (bool)invitedPath;
			}
		}
		MessageQueue.Invoke(this.AllianceReceived, alliance);
		var player = Player.GetCurrentPlayer();
		// The uid comparison keeps a lookup of some other alliance from replacing the player's own
		// NetworkAlliance.
		if (alliance != null && player.HasAlliance() && player.allianceUID.GetUniqueId() == alliance.UID.GetUniqueId())
		{
			player.NetworkAlliance = alliance;
		}
	}
}
