/*
 * Names a target objective by subtype and level, with each constructor mapping an enum kind to its
 * objective subtype through EnumUtils. The objective and its level are looked up lazily from the
 * current player's objective cache and kept once found; IsComplete reads through
 * GetObjectiveLevel, which itself calls GetObjective.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class NewPriorityObjective
{
    public readonly string objectiveSubtype;
    public readonly int level;
    public readonly int quantity;

    private Objective objective;
    private ObjectiveLevel objectiveLevel;
    
    public NewPriorityObjective(string objectiveSubtype, int level)
    {
        this.objectiveSubtype = objectiveSubtype;
        this.level = level;
    }
    
    public NewPriorityObjective(StructureType structureType, int level) : 
        this (EnumUtils.GetObjectiveStructureSubtype(structureType), level)
    {}
    
    public NewPriorityObjective(UnitTypes unitTypes, int tier, int level) : 
        this (EnumUtils.GetObjectiveUnitSubtype(unitTypes, tier), level)
    {}
    
    public NewPriorityObjective(ObjectiveTypeKey keyType, int level) : 
        this (EnumUtils.GetObjectiveKeySubtype(keyType), level)
    {}
    
    public NewPriorityObjective(ObjectiveTypeResearch researchType, int level) : 
        this (EnumUtils.GetObjectiveResearchSubtype(researchType), level)
    {}
    
    public NewPriorityObjective(ObjectiveTypeHero heroType, int level) : 
        this (EnumUtils.GetObjectiveHeroSubtype(heroType), level)
    {}

    public Objective GetObjective()
    {
        // A null result is not cached, so a missing player or cache entry is retried on the next
        // call.
        if (objective == null)
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return null;
            }

            objective = player.Controller.objectiveCache.Objectives.Get(objectiveSubtype);
            if (objective == null)
            {
                // Only a warning: the caller still receives null.
                LogUtils.LogWarning("Objective not in cache: " + objectiveSubtype);
            }
        }
        
        return objective;
    }
    
    public ObjectiveLevel GetObjectiveLevel()
    {
        if (objectiveLevel == null) 
        {
            Objective objective = GetObjective();
            if (objective == null)
            {
                return null;
            }
            
            // level is a zero-based index into the objective's levels; out of range gives null and
            // a warning.
            objectiveLevel = objective.GetLevelAt(level);
            if (objectiveLevel == null)
            {
                LogUtils.LogWarning("Objective level not in objective: " + objectiveSubtype);
            }
        }
        
        return objectiveLevel;
    }

    public bool IsComplete()
    {
        ObjectiveLevel objectiveLevel = GetObjectiveLevel();
        // Any failed lookup counts as not complete.
        return objectiveLevel != null && objectiveLevel.IsComplete();
    }
}
