/*
 * Spends time-boost items to shorten the timer of a structure, research, mission or production
 * queue held behind the IBoost interface. Validate checks the player, the base quantity and
 * inventory rules, the target's timer and the item's seconds value. UseItem then removes the items
 * and applies seconds times quantity locally. CreateNetCommand picks one of four request builders
 * by BoostType, each posting item_subtype plus that target's identifier. OnRequestReceived reports
 * analytics and fires a boost event once the command returns.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Config.Server;
using MeltaTro.Analytics;
using MeltaTro.Data;

/// <summary>
/// A task for using an time boost item on a structure, task or research.
/// </summary>
public class UseBoostItemTask : UseItemTask
{
    /// <summary>
    /// Target of the boost; its BoostType decides both which identifier is posted and which
    /// concrete type it is cast to.
    /// </summary>
    private readonly IBoost boostable;

    /// <summary>
    /// A task for using an time boost item on a structure, task or research.
    /// </summary>
    public UseBoostItemTask(Item item, IBoost boostable) : this(item.Subtype, boostable)
    {

    }

    /// <summary>
    /// A task for using an time boost item on a structure, task or research.
    /// </summary>
    public UseBoostItemTask(string itemSubtype, IBoost boostable) : base(itemSubtype, 1)
    {
        this.boostable = boostable;
    }

    public IBoost GetBoost()
    {
        return boostable;
    }

    /// <summary>
    /// Called after the task's net command has returned successfully.
    /// </summary>
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        string boostableSubtype = GetBoostableSubtype();

        AnalyticsEventsManager.Get().SendBoostItem(boostable.GetBoostType().ToString(), itemSubtype, boostableSubtype);
        PlayerEvents.FireBoostEvent(new BoostEventArgs(boostable.GetBoostType(), boostableSubtype));
    }

    /// <summary>
    /// Any BoostType other than Structure, Research or Mission falls to the last branch and is cast
    /// to ProductionQueue, matching the fallback in CreateNetCommand.
    /// </summary>
    private string GetBoostableSubtype()
    {
        if (boostable.GetBoostType() == BoostType.Structure)
            return ((Structure)boostable).Subtype;
        else if (boostable.GetBoostType() == BoostType.Research)
            return ((Research)boostable).Subtype;
        else if (boostable.GetBoostType() == BoostType.Mission)
            return ((Mission)boostable).Subtype;
        else
            return ((ProductionQueue)boostable).Subtype;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected override bool UseItem(Player player)
    {
        // Items are removed before the boost; quantity starts at 1 from the constructor but can be
        // raised with SetItemQuantity.
        player.Inventory.TakeItem(itemSubtype, itemQuantity);

        long seconds = ItemUtils.GetSecondsFromSubtype(itemSubtype);
        // Total boost scales with quantity: an item worth 300 seconds used 3 times boosts by 900
        // seconds.
        boostable.Boost(seconds * itemQuantity);
        return true;
    }

    /// <summary>
    /// Creates the net command used by this task.
    /// </summary>
    protected override NetCommand CreateNetCommand()
    {
        if (boostable.GetBoostType() == BoostType.Structure)
            return GetStructureCommand((Structure)boostable);
        else if (boostable.GetBoostType() == BoostType.Research)
            return GetResearchCommand((Research)boostable);
        else if (boostable.GetBoostType() == BoostType.Mission)
            return GetMissionCommand((Mission)boostable);

        return GetProductionQueueCommand((ProductionQueue) boostable);
    }

    private NetCommand GetStructureCommand(Structure structure)
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);

        UniqueIdObject uidObject = structure.GetUidObject();
        // A structure without a unique id yet sends UniqueIdObject.UniqueIdTag instead, and below
        // it gets a UniqueIdPrerequisite tied to the same uid object.
        postParams.AddParam("structure_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);

        // quantity is omitted when it is 1, so a single-item use posts only the item and the
        // target.
        if (itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, postParams.ToString());

        if (!uidObject.HasUniqueId())
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        return command;
    }

    private NetCommand GetResearchCommand(Research research)
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);
        // Research is identified by its subtype rather than a unique id, and no prerequisite is
        // attached.
        postParams.AddParam("research_subtype", research.Subtype);

        if (itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Research + taskCommand, postParams.ToString());
        return command;
    }

    private NetCommand GetMissionCommand(Mission mission)
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);

        Player player = Player.GetCurrentPlayer();
        var missions = player.GetMissions();
        // The mission is sent as its position in the player's mission list; IndexOf yields -1 if
        // it is absent, which Validate guards against by requiring Contains.
        int missionId = missions.IndexOf(mission);

        postParams.AddParam("mission_id", missionId);

        if (itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Mission + taskCommand, postParams.ToString());
        return command;
    }

    private NetCommand GetProductionQueueCommand(ProductionQueue productionQueue)
    {
        // The city uid comes from the player's current home, not from the production queue itself.
        City city = Player.GetCurrentHome();

        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("productionqueue_subtype", productionQueue.Subtype);
        postParams.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        postParams.AddParam("item_subtype", itemSubtype);

        if (itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.City + taskCommand, postParams.ToString());
        return command;
    }

    /// <summary>
    /// Validate that this task can be executed.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null)
            return false;

        // The base validation checks the quantity and item count.
        if (!base.Validate())
            return false;

        // Boosting is refused when the target has no timer, its timer disallows boosts, or it has
        // already completed.
        GameTimer timer = boostable.GetTimer();
        if (timer == null || !timer.IsBoostingAllowed() || timer.IsCompleted())
            return false;

        long seconds = ItemUtils.GetSecondsFromSubtype(itemSubtype);
        // An item subtype that yields no positive seconds value cannot boost anything.
        if (seconds <= 0)
            return false;

        // Missions must still belong to the current player, otherwise GetMissionCommand would post
        // an index of -1.
        if (boostable.GetBoostType() == BoostType.Mission)
        {
            Mission mission = (Mission)boostable;
            if (!player.GetMissions().Contains(mission))
                return false;
        }

        return true;
    }
}
