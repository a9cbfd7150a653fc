/*
 * Places a new structure in a city slot and reports it to the server, optionally finishing it at
 * once for premium currency. OnExecute builds the structure from its mold, adds it to the city,
 * fires the init event and then the started or instant-completed event, and begins the upgrade.
 * All of this happens locally. CreateNetCommand sends the city, subtype, slot position and, for
 * instant builds, the premium cost that OnExecute computed. OnRequestReceived then stamps the
 * server's unique id onto the same cached structure and attaches a recruited hero if the reply
 * carries one.
 */
using System;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using MeltaTro;
using MeltaTro.Analytics;
using Object = UnityEngine.Object;

public class BuildStructureTask : BaseTask
{        
    private const string buildCommand = "build";
    private const string instantBuildCommand = "instant_build";
    private City city;
    private string structureSubtype;
    private ISlotIdentifier slotIdentifier;
    private bool instantFinish;
    private Structure structure;
    /// <summary>
    /// Set only by CreateStructure for instant builds and 0 otherwise. CreateNetCommand sends it
    /// only when instantFinish is set, so OnExecute has to run before the command is built.
    /// </summary>
    private long premiumCost;

    /// <summary>
    /// Builds in the player's current home city.
    /// </summary>
    public BuildStructureTask(StructureType structureType, ISlotIdentifier slotIdentifier, bool instantFinish)
        : this(Player.GetCurrentHome(), structureType, slotIdentifier, instantFinish)
    {

    }

    public BuildStructureTask(City city, StructureType structureType, ISlotIdentifier slotIdentifier, bool instantFinish)
    {
        this.city = city;
        // The subtype string is kept rather than the enum; CreateStructure converts it back to a
        // type for the premium cost lookup.
        this.structureSubtype = EnumUtils.GetStructureSubtype(structureType);
        this.slotIdentifier = slotIdentifier;
        this.instantFinish = instantFinish;
    }

    protected override bool OnExecute()
    {
        return CreateStructure();
    }

    private string GetCommandString()
    {
        return CommandInterface.City + (instantFinish ? instantBuildCommand : buildCommand);
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        param_builder.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        param_builder.AddParam("structure_subtype", structureSubtype);
        param_builder.AddParam("position", slotIdentifier.GetSlotPosition());
        if (instantFinish)
        {
            param_builder.AddParam("premium_cost", premiumCost);
        }

        var command = new NetCommand(GetCommandString(), param_builder.ToString());
        return command;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        JsonData netData = request.JsonData;

        // Relies on the structure field that GetStructure filled during OnExecute. The server's
        // uid replaces the id that PopulateStructure expects to be empty.
        structure.GetUidObject().SetUniqueId(netData["data"]["uid"].GetLong());
        
        // Only the first entry of the heroes array is read. The hero starts from the default hero
        // mold and takes its name, icon, owner and uid from the reply.
        if(netData["data"]["heroes"].Count > 0)
        {
            HeroMold mold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
            Hero hero = (Hero)mold;

            JsonData heroData = netData["data"]["heroes"][0];
            hero.Name = (string)heroData["name"];
            hero.Icon = (int)heroData["icon"];
			hero.OwnerUniqueId = (int)heroData["owner"];
            hero.UniqueIdObject.SetUniqueId((int)heroData["uid"]);

            structure.AddHero(hero);

            PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Recruited));
        }
    }

    private bool CreateStructure()
    {
        if (instantFinish)
        {
            premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(EnumUtils.GetStructureType(structureSubtype));
        }

        var newStructure = GetStructure();

        PopulateStructure(newStructure);

        // The structure is already in the city when the init event fires.
        city.AddStructure(newStructure);
        PlayerEvents.FireStructureEvent(new StructureEventArgs(newStructure, StructureEventType.StructureInit));

        if (!instantFinish)
        {
            PlayerEvents.FireStructureEvent(new StructureEventArgs(newStructure, StructureEventType.StructureConstructionStarted));
        }
        else
        {
            PlayerEvents.FireStructureEvent(new StructureEventArgs(newStructure, StructureEventType.StructureInstantCompleted));
        }

        // Starts construction as an upgrade from level 0, which PopulateStructure set. The counter
        // key is built from the subtype, so a subtype of x bumps built_x by 1.
        UpgradeUtils.BeginUpgrade(newStructure, instantFinish, true);
        Player.GetCurrentPlayer().AdjustCounter("built_" + structureSubtype, 1);

        return true;
    }

    private void PopulateStructure(Structure structure)
    {
        structure.Subtype = structureSubtype;
        structure.Position = slotIdentifier.GetSlotPosition();
        structure.Level = 0;
        structure.Slot = city.GetSlot(slotIdentifier.GetSlotSubtype());
        UniqueIdObject uidObject = structure.GetUidObject();
        // A uid found here is only logged; the build still goes ahead.
        if (uidObject.HasUniqueId())
        {
            LogUtils.LogError("Unique id is already set before the structure is built: " + uidObject.GetUniqueId());
        }
        structure.Controller = new StructureController();
    }

    public override bool Validate()
    {
        StructureValidationResult structureValidationResult = StructureUtils.ValidateBuild(structureSubtype, slotIdentifier, instantFinish);
        return structureValidationResult == StructureValidationResult.Success;
    }

    /// <summary>
    /// Caches the first result in the structure field, so later calls return the same object and
    /// OnRequestReceived updates the instance that was added to the city. Returns null when the
    /// mold manager has no mold for the subtype.
    /// </summary>
    private Structure GetStructure()
    {
        if (structure != null)
        {
            return structure;
        }

        StructureMold blueprint = MoldManager.Get().GetMold<StructureMold>(structureSubtype);
        if (blueprint == null)
        {
            LogUtils.LogError("Unable to retrieve clone of mold");
            return null;
        }

        structure = (Structure)blueprint;
        return structure;
    }
}
