using BelsaNex.ClientUnity.Data.Task;

/// <summary>
/// Base of the tasks that raise something a level: the command is the subclass's interface plus
/// "upgrade", or "instant_upgrade" when paid with premium currency, and executing starts the
/// upgrade locally.
/// </summary>
public abstract class UpgradeTask : BaseTask
{
    protected const string upgradeCommand = "upgrade";
    protected const string instantUpgradeCommand = "instant_upgrade";

    protected readonly bool instantUpgrade;

    public UpgradeTask(bool instantUpgrade)
    {
        this.instantUpgrade = instantUpgrade;
    }

    protected abstract string GetInterface();

    protected abstract bool StartUpgradeTask();

    protected string GetCommandString()
    {
        return GetInterface() + (instantUpgrade ? instantUpgradeCommand : upgradeCommand);
    }

    protected override bool OnExecute()
    {
        return StartUpgradeTask();
    }
}
