using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Fetches the securable locations of a realm (the mothership and the missile silos);
/// OnLocationsReceived is raised with the list of locations as the sender.
/// </summary>
public class RealmRetrieveSecurableTask : BaseTask
{
	private readonly long realmUid;

	public event EventHandler OnLocationsReceived;

	public RealmRetrieveSecurableTask(long realmUid)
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
		return new NetCommand(CommandInterface.Realm + "securables", postParams.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		List<Location> locations = this.GetList<Location, LocationMold>(JsonPath.ResultPath.Get(request.JsonData)) ?? new List<Location>();
		MessageQueue.Invoke(OnLocationsReceived, locations);
	}
}
