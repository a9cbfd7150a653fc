/*
 * Raises one objective by a level. Validate rejects the task once the stored level has already
 * reached the target. OnExecute bumps the level locally and grants the level's reward. It then
 * adds only the power gained between the new level and the previous one and fires a collect event.
 * The server is told the subtype to level up.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class ObjectiveCollectTask : BaseTask
{
    private string objectiveSubtype;
    private int targetLevel;

    public ObjectiveCollectTask(string objectiveSubtype, int targetLevel)
    {
        this.objectiveSubtype = objectiveSubtype;
        this.targetLevel = targetLevel;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        Objective objective = player.GetObjective(objectiveSubtype);
        if (objective != null)
        {
            // An objective the player does not hold yet always passes, because it will be created
            // in OnExecute.
            if (objective.Level >= targetLevel)
            {
                return false;
            }
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("objective_subtype", objectiveSubtype);

        return new NetCommand(CommandInterface.Player + "levelup_objective", postParams.ToString());
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();

        //Statistics
        player.AdjustCounter("objectives_collected", 1);

        //Find our objective
        Objective objective = player.GetObjectives().Get(objectiveSubtype);
        if (objective == null)
        {
            // An objective the player lacks is built from its mold and added before its level is
            // raised.
            objective = (Objective)MoldManager.Get().GetMold<ObjectiveMold>(objectiveSubtype);
            player.AddObjective(objective);
        }

        // From here on, Level is the new level used for the reward and the power lookup.
        objective.Level++;

        //Run rewards
        Reward reward = objective.CalculateReward();
        if (reward != null)
        {
            player.Controller.GrantReward(reward, RewardSource.Objective, 1);
        }

        //Power
        long powerDifference = 0;
        // Power is applied as a difference so that each level's total gain is counted only once.
        // For example, if the gain at level 2 is 50 and at level 3 is 80, moving to level 3 adds
        // 30.
        ObjectiveLevel objectiveLevel = objective.GetLevelAt(objective.Level);
        if (objective.Level > 1)
        {
            ObjectiveLevel lastObjectiveLevel = objective.GetLevelAt(objective.Level - 1);
            if (lastObjectiveLevel == null)
            {
                LogUtils.LogWarning("Previous level was null for: " + objective.Subtype);
                // Without a previous level to subtract, the whole gain of the new level is added.
                powerDifference = objectiveLevel.GetPowerGain();
            }
            else
            {
                powerDifference = objectiveLevel.GetPowerGain() - lastObjectiveLevel.GetPowerGain();
            }
        }
        else
        {
            // At level 1 there is nothing earlier, so the full gain applies.
            powerDifference = objectiveLevel.GetPowerGain();
        }

        player.AddPower(powerDifference, true);

        PlayerEvents.FireObjectiveEvent(new ObjectiveEventArgs(objective, reward, ObjectiveEventArgs.ObjectiveEventType.Collect));

        return true;
    }
}
