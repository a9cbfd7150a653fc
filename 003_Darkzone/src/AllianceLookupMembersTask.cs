/*
 * Asks the server for the member list of one alliance and hands the parsed players to listeners.
 * Validate gates the request on a current player and a uid that is not negative. CreateNetCommand
 * posts lookup_uid to the alliance lookup_members command. OnRequestReceived reads data.results
 * from the response, converts it with GetList<Player, PlayerMold>, and queues
 * AllianceMembersReceived with that list.
 */
using System;

using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using LitJson;

using MeltaTro.Data;

public class AllianceLookupMembersTask : BaseTask
{
	private readonly long allianceUid;

	/// <summary>
	/// Invoked through MessageQueue with the converted member list as its argument once a response
	/// arrives.
	/// </summary>
	public EventHandler AllianceMembersReceived;

	public AllianceLookupMembersTask(long allianceUid) {
		this.allianceUid = allianceUid;
	}

	public override bool Validate()
	{
		var player = Player.GetCurrentPlayer();

		if (player == null)
		{
			return false;
		}

		if (allianceUid < 0)
		{
			return false;
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		var builder = new HttpPostParamBuilder();
		builder.AddParam("lookup_uid", allianceUid);

		return new NetCommand(CommandInterface.Alliance + "lookup_members", builder.ToString());
	}

	protected override bool OnExecute()
	{
		//is not completely local
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		var root = request.JsonData;
		JsonData data = new JsonPath("data", "results").Get(root);
		var members = this.GetList<Player, PlayerMold>(data);
		MessageQueue.Invoke(this.AllianceMembersReceived, members);
	}
	
}
