/*
 * Collects stored resources from one city, from one structure or from everything the player owns,
 * depending on which constructor built the task. OnExecute applies the collection locally through
 * the player's controller. CreateCollectNetCommand builds the matching city, structure or player
 * collect command, and each one is flagged with RecoverableSyncError. Validate filters only
 * structure collections, refusing those with nothing to collect or where a collected currency is
 * already at the player's limit.
 */
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientFramework.Net.Common;
using System.Collections.Generic;

public class CollectResourcesTask : BaseTask
{
    private const string taskCommand = "collect";
    /// <summary>
    /// Each constructor sets at most one of city and structure; the parameterless one leaves both
    /// null, which selects collect-all.
    /// </summary>
    private City city;
    private Structure structure;

    public CollectResourcesTask()
    {
    }

    public CollectResourcesTask(City city)
    {
        this.city = city;
    }

    public CollectResourcesTask(Structure structure)
    {
        this.structure = structure;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        CollectResources(player);

        return true;
    }

    private void CollectResources(Player player)
    {
        // City takes precedence over structure, matching the order in CreateCollectNetCommand.
        if (city != null)
        {
            player.Controller.Collect(city);
        }
        else if (structure != null)
        {
            player.Controller.Collect(structure);
        }
        else
        {
            player.Controller.CollectAll();
        }
    }
	
	protected override NetCommand CreateNetCommand()
	{
        NetCommand command = CreateCollectNetCommand();
		command.RecoverableSyncError = true;
		return command;
	}

	private NetCommand CreateCollectNetCommand()
	{
        if (city != null)
        {
            var cityPostData = new HttpPostParamBuilder();
            cityPostData.AddParam("city_uid", city.UniqueIdObject.GetUniqueIdString());

            var cityCommand = new NetCommand(CommandInterface.City + taskCommand, cityPostData.ToString());
            // A city without an assigned uid gets a UniqueIdPrerequisite on its uid object; the
            // posted value is whatever GetUniqueIdString returns at this point.
            if (!city.UniqueIdObject.HasUniqueId())
            {
                cityCommand.Prerequisite = new UniqueIdPrerequisite(cityCommand, city.UniqueIdObject);
            }
            return cityCommand;
        }
        else if (structure != null)
        {
            var structurePostData = new HttpPostParamBuilder();
            UniqueIdObject structureUidObject = structure.GetUidObject();
            structurePostData.AddParam("structure_uid", structureUidObject.GetUniqueIdString());

            var structureCommand = new NetCommand(CommandInterface.Structure + taskCommand, structurePostData.ToString());
            if (!structureUidObject.HasUniqueId())
            {
                structureCommand.Prerequisite = new UniqueIdPrerequisite(structureCommand, structureUidObject);
            }
            return structureCommand;
        }
        else
        {
            var command = new NetCommand(CommandInterface.Player + taskCommand);
            return command;
        }
	}

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        // Only executing tasks if the player can collect further
        if (structure != null)
        {
            // Any positive currency whose player-side room is used up fails the whole check. With
            // a limit of 1000 and 1000 held, 1000 - 1000 = 0 refuses the task even if another
            // currency still has room.
            List<Currency> currencyList = structure.CurrencySet.GetCurrencies();
            bool hasResources = false;
            for (int i = 0; i < currencyList.Count; i++)
            {
                var currency = currencyList[i];
                if (currency.Quantity > 0)
                {
                    hasResources = true;
                    long maxCurrency = player.GetCurrencyLimit(currency.Subtype);
                    Currency playerCurrentCurrency = player.CurrencySet.Get(currency.Subtype);
                    // A currency the player doesn't hold yet counts as 0.
                    long current = playerCurrentCurrency != null ? playerCurrentCurrency.Quantity : 0L;
                    if (maxCurrency - current <= 0)
                    {
                        return false;
                    }
                }
            }

            if (!hasResources)
            {
                return false;
            }
        }

        return true;
    }
}
