/*
 * Fetches one realm by uid. Validate needs a positive uid, and the command posts it to the realm
 * get endpoint. The reply's result is parsed with the RealmMold from MoldManager, cast to Realm
 * and sent through the message queue as the event sender.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Fetches one realm's record; RealmReceived is raised with the realm as the sender.
/// </summary>
public class RealmRetrieveTask : BaseTask
{
	private readonly long realmUid;

	public event EventHandler RealmReceived;

	public RealmRetrieveTask(long realmUid)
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
		return new NetCommand(CommandInterface.Realm + "get", postParams.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		JsonData json = JsonPath.ResultPath.Get(request.JsonData);
		// A parsed object of another type makes this cast throw.
		Realm realm = (Realm)json.ParseBaseObject<RealmMold>(MoldManager.Get());
		MessageQueue.Invoke(RealmReceived, realm);
	}
}
