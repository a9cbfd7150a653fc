/*
 * Pairs an objective level with the levels it depends on and answers whether that level is
 * reached. GetObjective resolves the container's subtype in the current player's objective cache
 * and keeps the objective it finds. A miss is logged and tried again on later calls.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;

[Obsolete( "Use NewPriorityObjective" )]
public class PriorityObjective
{
    public ObjectiveLevelContainer level;
    /// <summary>
    /// Dependencies are only stored here; nothing in this class reads them.
    /// </summary>
    public ObjectiveLevelContainer[] dependencies;

    private Objective objective;

    public PriorityObjective( ObjectiveLevelContainer objectiveLevel, ObjectiveLevelContainer[] objectiveLevelDependencies )
    {
        this.level = objectiveLevel;
        this.dependencies = objectiveLevelDependencies;
    }

    public Objective GetObjective()
    {
        // Only a found objective is kept, so a missing player or objective leads to a fresh lookup
        // each time.
        if( objective == null )
        {
            Player player = Player.GetCurrentPlayer();
            if( player == null )
            {
                return null;
            }
            objective = player.Controller.objectiveCache.Objectives.Get( level.subtype );
            if( objective == null )
            {
                LogUtils.LogWarning( "Objective not in cache: " + level.subtype );
            }
        }
        return objective;
    }

    /// <summary>
    /// Uses the level number from the container. Reports not complete when GetObjective returns no objective.
    /// </summary>
    public bool IsComplete()
    {
        Objective objective = GetObjective();
        if( objective == null )
        {
            return false;
        }
        return objective.IsCompleteAtLevel( level.level );
    }
}
