using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Asks the server for the locations of the given subtypes in the player's realm that the scan
/// reaches. OnLocationsReceived is raised with the list as its sender; a failed scan raises it with
/// no list.
/// </summary>
public class LocationScanTask : BaseTask
{
	private readonly string[] locationSubtypes;
	public event EventHandler OnLocationsReceived;

	public LocationScanTask(string[] locationSubtypes)
	{
		this.locationSubtypes = locationSubtypes;
	}

	public override bool Validate()
	{
		return locationSubtypes != null && locationSubtypes.Length > 0;
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder postParams = new HttpPostParamBuilder();
		postParams.AddParam("location_subtypes", string.Join(",", locationSubtypes));
		return new NetCommand(CommandInterface.Realm + "scan", postParams.ToString());
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		base.OnRequestReceived(request);
		List<Location> locations = new List<Location>();
		JsonData result = JsonPath.ResultPath.Get(request.JsonData);
		LocationMold[] molds = result != null ? result.ParseBaseObjectArray<LocationMold>(MoldManager.Get(), false) : null;
		for (int i = 0; molds != null && i < molds.Length; i++)
		{
			locations.Add((Location)molds[i]);
		}
		MessageQueue.Invoke(OnLocationsReceived, locations, EventArgs.Empty);
	}

	protected override void OnRequestFailed(NetCommandRequest request)
	{
		base.OnRequestFailed(request);
		MessageQueue.Invoke(OnLocationsReceived, null, EventArgs.Empty);
	}
}
