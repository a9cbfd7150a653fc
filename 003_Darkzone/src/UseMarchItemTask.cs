/*
 * Applies a march item, one of the boost, capacity or recall subtypes, to one of the player's
 * active marches. The task stores only the march id. Validate looks up the March object and stores
 * it in the march field, which UseItem and OnRequestReceived then use, so Validate has to run
 * before either of them. UseMarchItem applies the local effect and removes one item, and the
 * response handler copies new stage times from the server for the boost items.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;
using MeltaTro.Analytics;
using MeltaTro.Data;

/// <summary>
/// Task for useing an item on a march
/// </summary>
public class UseMarchItemTask : UseItemTask
{
    private readonly long marchId;
    private March march;

    /// <summary>
    /// Task for useing an item on a march
    /// </summary>
    public UseMarchItemTask(Item item, March march) : this(item.Subtype, march.Id)
    {

    }

    /// <summary>
    /// Task for useing an item on a march
    /// </summary>
    public UseMarchItemTask(string itemSubtype, long marchId) : base(itemSubtype, 1)
    {
        this.marchId = marchId;
    }

    /// <summary>
    /// Performs the item usage locally (not checking this against the server!)
    /// </summary>
    public static bool UseMarchItem(Player player, March march, string itemSubtype)
    {
        // Boost subtypes only consume the item here; their timing change comes from the server
        // response in OnRequestReceived. Capacity subtypes raise capacity by 0.5 or 0.25, and any
        // unlisted subtype throws ArgumentOutOfRangeException before an item is taken.
        switch (itemSubtype)
        {
            case "march_50_percent_boost":
                player.Inventory.TakeItem(itemSubtype, 1);
                break;
            case "march_25_percent_boost":
                player.Inventory.TakeItem(itemSubtype, 1);
                break;
            case "march_50_percent_capacity":
                march.IncreaseCapacity(0.5f);
                player.Inventory.TakeItem(itemSubtype, 1);
                break;
            case "march_25_percent_capacity":
                march.IncreaseCapacity(0.25f);
                player.Inventory.TakeItem(itemSubtype, 1);
                break;
            case "march_recall":
                march.RecallByPlayer(true);
                player.Inventory.TakeItem(itemSubtype, 1);
                break;
            default:
                throw new System.ArgumentOutOfRangeException("itemSubtype", itemSubtype, "Unknown march item.");
        }

        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
            return false;

        if (!player.Inventory.HasItem(itemSubtype))
            return false;

        march = player.GetMarch(marchId);
        if (march == null)
            return false;

        // Only marches that are Marching or Returning can take an item.
        if (march.Stage != MarchStage.Marching && march.Stage != MarchStage.Returning)
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("march_id", marchId);

        NetCommand command = new NetCommand(CommandInterface.March + taskCommand, postParams.ToString()) {RecoverableSyncError = true};
        return command;
    }

    protected override bool UseItem(Player player)
    {
        return UseMarchItem(player, march, itemSubtype);
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        switch (itemSubtype)
        {
            case "march_50_percent_boost":
            case "march_25_percent_boost":
            {
                // data.march may be missing from the response; when it is present, its
                // stage_start_ts and stage_complete_ts replace the march's stage times.
                JsonData jsonData = request.JsonData.Get("data").Get("march");
                if (jsonData != null)
                {
                    march.SetStageStartTime((int) jsonData["stage_start_ts"]);
                    march.SetStageCompleteTime((int) jsonData["stage_complete_ts"]);
                }

                break;
            }
        }
        
        // Analytics is sent for every subtype, including those that get no response handling
        // above.
        AnalyticsEventsManager.Get().SendMarchItem(itemSubtype);
    }
}
