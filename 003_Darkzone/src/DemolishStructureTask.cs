/*
 * Removes a structure from a city locally; CreateNetCommand returns null instead of building a
 * command.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class DemolishStructureTask : BaseTask
{
    private City city;
    private Structure structure;

    public DemolishStructureTask( City city, Structure structure )
    {
        this.city = city;
        this.structure = structure;
    }

    protected override bool OnExecute()
    {
        city.RemoveStructure(structure);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        return null;
    }
    
    public override bool Validate()
    {
        if( city == null || structure == null )
        {
            return false;
        }

        // The structure must be the very instance the city holds at its subtype and position; a
        // different object there, or none, fails validation.
        if(city.GetStructureByType(structure.Subtype, structure.Position) != structure)
        {
            return false;
        }

        return true;
    }
}
