/*
 * Creates a new structure of one subtype in a city slot on the client, and builds the matching
 * build request for the server. OnExecute takes the Structure from its mold, fills it in, adds it
 * to the city, fires structure events and starts its upgrade. CreateNetCommand describes the same
 * build. When the reply arrives, OnRequestReceived writes the server uid into that Structure and,
 * if the reply lists heroes, attaches the first one to it. The cached structure field is what
 * links the local step to the reply.
 */
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

public class BuildTask : BaseTask
{
    /// <summary>
    /// Appended to CommandInterface.City in GetCommandString; the instant variant is used when
    /// instantFinish is true.
    /// </summary>
    const string buildCommand = "build";
    const string instantBuildCommand = "instant_build";
    
    City city;
    string structureSubtype;
    ISlotIdentifier slotIdentifier;
    bool instantFinish;
    /// <summary>
    /// Set once by GetStructure and then reused, so OnRequestReceived updates the same object that
    /// CreateStructure added to the city.
    /// </summary>
    Structure structure;

    /// <summary>
    /// Builds in the player's current home city.
    /// </summary>
    public BuildTask(StructureType structureType, ISlotIdentifier slotIdentifier, bool instantFinish)
        : this(Player.GetCurrentHome(), structureType, slotIdentifier, instantFinish)
    {
    }

    public BuildTask(City city, StructureType structureType, ISlotIdentifier slotIdentifier, bool instantFinish)
    {
        this.city = city;
        structureSubtype = structureType.GetStructureSubtype();
        this.slotIdentifier = slotIdentifier;
        this.instantFinish = instantFinish;
    }
    
    protected override bool OnExecute()
    {
        return CreateStructure();
    }
    
    string GetCommandString()
    {
        return CommandInterface.City + (instantFinish ? instantBuildCommand : buildCommand);
    }
    
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder nvc = new HttpPostParamBuilder();
        nvc.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        nvc.AddParam("structure_subtype", structureSubtype);
        nvc.AddParam("position", slotIdentifier.GetSlotPosition());

        NetCommand command = new NetCommand(GetCommandString(), nvc.ToString());
        return command;
    }
    
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        LitJson.JsonData responseData = request.JsonData;
        // The uid is written only here; PopulateStructure logs an error if one is already set
        // during the local build.
        structure.GetUidObject().SetUniqueId((int)responseData["data"]["uid"]);

        // Recruit a new Hero (save UID and owner)
        if (responseData["data"]["heroes"].Count > 0)
        {
            HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
            Hero mockHero = (Hero)heroMold;

            // Only the first hero entry is read, even if the array holds more.
            LitJson.JsonData heroResponse = responseData["data"]["heroes"][0];

            mockHero.Name = (string) heroResponse["name"];
            mockHero.Icon = (int) heroResponse["icon"];
            mockHero.OwnerUniqueId = (int) heroResponse["owner"];
            mockHero.UniqueIdObject.SetUniqueId((int) heroResponse["uid"]);

            structure.AddHero(mockHero);
            PlayerEvents.FireHeroEvent(new HeroEventArgs(mockHero, HeroEventArgs.HeroEventType.Recruited));
        }
    }

    #region Local Logic

    bool CreateStructure()
    {
        Structure structure = GetStructure();
        PopulateStructure(structure);

        city.AddStructure(structure);
        
        PlayerEvents.FireStructureEvent(new StructureEventArgs(structure, StructureEventType.StructureInit));
        
        // Exactly one of the two lifecycle events follows StructureInit, chosen by instantFinish.
        if(!instantFinish)
        {
            PlayerEvents.FireStructureEvent(new StructureEventArgs(structure, StructureEventType.StructureConstructionStarted));
        }
        else
        {
            PlayerEvents.FireStructureEvent(new StructureEventArgs(structure, StructureEventType.StructureInstantCompleted));
        }

        UpgradeUtils.BeginUpgrade(structure, instantFinish);

        // Increment built counters
        Player.GetCurrentPlayer().AdjustCounter("built_" + structureSubtype, 1);

        return true;
    }

    void PopulateStructure(Structure structure)
    {
        structure.Subtype = structureSubtype;
        structure.Position = slotIdentifier.GetSlotPosition();
        structure.Level = 0;

        // The slot is looked up by the identifier's subtype, while Position comes from its slot
        // position.
        structure.Slot = city.GetSlot(slotIdentifier.GetSlotSubtype());

        var uid = structure.GetUidObject();
        if (uid.HasUniqueId())
        {
            LogUtils.LogError("Unique id is already set before the structure is built: " + uid.GetUniqueId());
        }

        structure.Controller = new StructureController();
    }
    #endregion

    public override bool Validate()
    {
        // Any result other than Success rejects the task.
        StructureValidationResult result = StructureUtils.ValidateBuild(structureSubtype, slotIdentifier, instantFinish);

        return (result == StructureValidationResult.Success);
    }

    Structure GetStructure()
    {
        if (structure != null)
        {
            return structure;
        }
        
        // Make a clone of the mold
        StructureMold structureMold = MoldManager.Get().GetMold<StructureMold>(structureSubtype);
        if (structureMold == null)
        {
            LogUtils.LogError("Unable to retrieve clone of mold");
            return null;
        }        
        
        structure = (Structure)structureMold;
        return structure;
    }
}
