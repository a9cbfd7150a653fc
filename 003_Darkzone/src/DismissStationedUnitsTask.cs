/*
 * Sends a city "dismiss" command that names a city and a target player id, with no local state
 * change on execute. When the city has no unique id yet, the command carries a
 * UniqueIdPrerequisite bound to the city's id object.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using City = MeltaTro.Data.City;


public class DismissStationedUnitsTask : BaseTask
{
    private City city;
    private long targetPlayerId;

    protected const string DismissCommand = "dismiss";

    public DismissStationedUnitsTask(City city, long targetPlayerId)
    {
        this.city = city;
        this.targetPlayerId = targetPlayerId;
    }

    /// <summary>
    /// The full command is the city interface prefix followed by "dismiss".
    /// </summary>
    protected string GetCommandString()
    {
        return BelsaNex.ClientFramework.Net.Common.CommandInterface.City + DismissCommand;
    }

    protected string GetInterface()
    {
        return BelsaNex.ClientFramework.Net.Common.CommandInterface.City;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();

        builder.AddParam("city_uid", city.UniqueIdObject.GetUniqueIdString());
        builder.AddParam("target_uid", targetPlayerId);

        // The city uid is written as GetUniqueIdString whether or not the id exists yet; the
        // prerequisite below is attached only in the second case.
        NetCommand command = new NetCommand(GetCommandString(), builder.ToString(), true);
        if (!city.UniqueIdObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, city.UniqueIdObject);
        }

        return command;
    }

    public override bool Validate()
    {
        // A null city is rejected here because CreateNetCommand dereferences it.
        if (city == null)
        {
            return false;
        }

        return true;
    }

    protected override bool OnExecute()
    {
        return true;
    }
}
