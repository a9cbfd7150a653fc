/*
 * Requests the server's recommended alliances and passes them to RecommendRetrieveEvent listeners.
 * The request carries no parameters. Each entry of the response's data.results array is merged
 * into an Alliance through AllianceMold.
 */
using System;
using System.Collections.Generic;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Data;

public class AllianceRetrieveRecommendedTask : BaseTask
{
	private static readonly JsonPath RecommendResult = new JsonPath("data", "results");

	public AllianceRetrieveRecommendedTask()
	{
	}

	public EventHandler RecommendRetrieveEvent;

	protected override bool OnExecute()
	{
		//is not completely local
		return true;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}
	 
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		return new NetCommand(CommandInterface.Alliance + "recommend");
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		var results = request.JsonData;
		var data = RecommendResult.Get(results);
		// Stays null when data.results is missing or not an array, so listeners get null rather
		// than an empty list.
		List<Alliance> retrieved = null;
		if(data != null && data.IsArray) {
			retrieved = new List <Alliance>(data.Count);
			for(int i = 0; i < data.Count; ++i)
			{
				var alianceData = data[i];
				var alliance = (Alliance)MoldManager.Get().MergeWithMold<AllianceMold>(alianceData);
				{
					// Entries that merge to null are dropped, so the list can be shorter than the
					// array; 5 entries with one null merge give 4 alliances.
					if(alliance != null) {
						retrieved.Add(alliance);
					}
				}
			}
		}
		MessageQueue.Invoke(RecommendRetrieveEvent, retrieved);
	}

}
