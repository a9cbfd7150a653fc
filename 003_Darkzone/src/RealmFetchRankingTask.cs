/*
 * Requests one ranking of a realm, posting the realm uid and the ranking's enum number as type.
 * The reply's result holds the current player's position and a results array. The two alliance
 * rankings parse that array into alliances and every other ranking into players, and the list goes
 * out through the message queue in a LeaderboardEventArgs. A missing result, or a results value
 * that is not an array, ends the reply with no event.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Fetches one ranking of a realm: the alliance rankings list alliances, the others players.
/// OnRankingsReceived carries the list and the current player's position.
/// </summary>
public class RealmFetchRankingTask : BaseFetchRankingsTask
{
	private readonly long realmUid;
	private readonly RealmTopListType topList;

	public event EventHandler OnRankingsReceived;

	public RealmFetchRankingTask(long realmUid, RealmTopListType topList)
	{
		this.realmUid = realmUid;
		this.topList = topList;
	}

	public long GetRealmUID()
	{
		return realmUid;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder postParams = new HttpPostParamBuilder();
		postParams.AddParam("realm_uid", realmUid);
		// The server reads the enum's ordinal, so reordering RealmTopListType changes which
		// ranking is asked for.
		postParams.AddParam("type", (int)topList);
		return new NetCommand(CommandInterface.Realm + taskCommand, postParams.ToString());
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		JsonData result = JsonPath.ResultPath.Get(request.JsonData);
		if (result == null)
		{
			return;
		}
		int position = result.Get("position").GetInt(false);
		JsonData results = result.Get("results");
		if (results == null || !results.IsArray)
		{
			return;
		}

		if (topList == RealmTopListType.AlliancePower || topList == RealmTopListType.AllianceTerritory)
		{
			List<Alliance> alliances = this.GetList<Alliance, AllianceMold>(results);
			MessageQueue.Invoke(OnRankingsReceived, this, new LeaderboardEventArgs(this, topList, position, alliances));
		}
		else
		{
			List<Player> players = this.GetList<Player, PlayerMold>(results);
			MessageQueue.Invoke(OnRankingsReceived, this, new LeaderboardEventArgs(this, topList, position, players));
		}
	}
}
