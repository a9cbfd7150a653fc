/*
 * Posts alliance_uid to remove_nap_alliance to end a non-aggression pact. Unlike the add task, it
 * changes no local state in OnExecute, and Validate accepts every call, so the uid is sent exactly
 * as given.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceNapRemoveTask : BaseTask
{
	private readonly long allianceUid;

	public AllianceNapRemoveTask(long allianceUid)
	{
		this.allianceUid = allianceUid;
	}

	protected override bool OnExecute()
	{
		return true;
	}

	public override bool Validate()
	{
		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();
		builder.AddParam("alliance_uid", allianceUid);

		return new NetCommand(CommandInterface.Alliance + "remove_nap_alliance", builder.ToString());
	}
    
}
