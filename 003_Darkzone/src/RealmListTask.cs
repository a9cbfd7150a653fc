/*
 * Fetches the list of realms once a current player exists. The command posts no parameters to the
 * realm list endpoint, and the reply's result is parsed into realms and passed through the message
 * queue as the event sender.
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
/// Fetches every realm; OnRealmsReceived is raised with the list of realms as the sender.
/// </summary>
public class RealmListTask : BaseTask
{
	public event EventHandler OnRealmsReceived;

	public override bool Validate()
	{
		return Player.GetCurrentPlayer() != null;
	}

	protected override NetCommand CreateNetCommand()
	{
		return new NetCommand(CommandInterface.Realm + "list", new HttpPostParamBuilder().ToString());
	}

	protected override bool OnExecute()
	{
		// Nothing is changed locally before the request.
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		List<Realm> realms = this.GetList<Realm, RealmMold>(JsonPath.ResultPath.Get(request.JsonData));
		MessageQueue.Invoke(OnRealmsReceived, realms);
	}
}
