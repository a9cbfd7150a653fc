/*
 * Fetches the players of a realm who hold a title. Validate needs a positive realm uid, and the
 * command posts it to the realm titles endpoint. The reply's result is parsed into players, and
 * the list goes out through the message queue in a RealmTitlesEvent with the task as sender.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Fetches the players of a realm that hold a title; TitlesReceivedEvent carries them in a
/// RealmTitlesEvent.
/// </summary>
public class RealmRetrieveTitlesTask : BaseTask
{
	private readonly long realmUid;

	public event EventHandler TitlesReceivedEvent;

	public RealmRetrieveTitlesTask(long realmUid)
	{
		this.realmUid = realmUid;
	}

	public override bool Validate()
	{
		return realmUid > 0;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder postParams = new HttpPostParamBuilder();
		postParams.AddParam("realm_uid", realmUid);
		return new NetCommand(CommandInterface.Realm + "titles", postParams.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		// The ?? gives listeners an empty list rather than null when GetList returns null.
		List<Player> players = this.GetList<Player, PlayerMold>(JsonPath.ResultPath.Get(request.JsonData)) ?? new List<Player>();
		MessageQueue.Invoke(TitlesReceivedEvent, this, new RealmTitlesEvent(realmUid, players));
	}
}
