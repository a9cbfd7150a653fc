using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Common;

/// <summary>
/// Task for using an item.
/// </summary>
public abstract class UseItemTask : BaseTask
{
    /// <summary>
    /// The suffix is appended to each interface prefix to form the command path.
    /// </summary>
    protected const string taskCommand = "item";

    /// <summary>
    /// Subtype of item to use;
    /// </summary>
    protected readonly string itemSubtype;
    /// <summary>
    /// Quantity defaults to one and can be changed through SetItemQuantity after construction, so
    /// Validate must run after any change.
    /// </summary>
    protected int itemQuantity = 1;

    /// <summary>
    /// Task for using an item.
    /// </summary>
    public UseItemTask(Item item, int quantity = 1)
    {
        this.itemSubtype = item.Subtype;
        itemQuantity = quantity;
    }

    /// <summary>
    /// Task for using an item.
    /// </summary>
    public UseItemTask(string itemSubtype, int quantity = 1)
    {
        this.itemSubtype = itemSubtype;
        itemQuantity = quantity;
    }

    public void SetItemQuantity(int quantity)
    {
        itemQuantity = quantity;
    }

    /// <summary>
    /// Called when this task is executed.
    /// </summary>
    protected abstract bool UseItem(Player player);

    /// <summary>
    /// Called when this task is executed
    /// </summary>
    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
            return false;

        // A missing current player fails the task before any subclass logic runs.
        return UseItem(player);
    }

    /// <summary>
    /// Creates the net command used by this task.
    /// </summary>
    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", itemSubtype);

        if(itemQuantity > 1)
            postParams.AddParam("quantity", itemQuantity);

        NetCommand command = new NetCommand(CommandInterface.Player + taskCommand, postParams.ToString());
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

        // A quantity of zero or less is rejected, so the multiplications in subclasses never
        // reverse an effect.
        if (itemQuantity <= 0)
            return false;

        if (!player.Inventory.HasItem(itemSubtype, itemQuantity))
            return false;

        return true;
    }
}
