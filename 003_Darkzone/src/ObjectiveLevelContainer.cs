/*
 * Names one level of one objective by subtype string and level number; the constructors turn the
 * various objective enums into that subtype through EnumUtils. GetObjectiveLevel looks the
 * objective up in the current player's objective cache on first use and keeps the level it finds.
 * A missing objective gives null, and the lookup is tried again on the next call.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;

[Obsolete( "Use NewPriorityObjective" )]
public class ObjectiveLevelContainer
{
    public string subtype;
    public int level;

    /// <summary>
    /// Filled by GetObjectiveLevel; stays null until a lookup succeeds.
    /// </summary>
    private ObjectiveLevel objectiveLevel;

    public ObjectiveLevelContainer( ObjectiveTypeHero objectiveType, int objectiveLevel )
    {
        this.subtype = EnumUtils.GetObjectiveHeroSubtype( objectiveType );
        this.level = objectiveLevel;
    }
    public ObjectiveLevelContainer( ObjectiveTypeKey objectiveType, int objectiveLevel )
    {
        this.subtype = EnumUtils.GetObjectiveKeySubtype( objectiveType );
        this.level = objectiveLevel;
    }
    public ObjectiveLevelContainer( StructureType objectiveType, int objectiveLevel )
    {
        this.subtype = EnumUtils.GetObjectiveStructureSubtype( objectiveType );
        this.level = objectiveLevel;
    }
    public ObjectiveLevelContainer( ObjectiveTypeResearch objectiveType, int objectiveLevel )
    {
        this.subtype = EnumUtils.GetObjectiveResearchSubtype( objectiveType );
        this.level = objectiveLevel;
    }
    /// <summary>
    /// Unit objectives need the tier as well as the unit type to form the subtype.
    /// </summary>
    public ObjectiveLevelContainer( UnitTypes objectiveType, int unitTier, int objectiveLevel )
    {
        this.subtype = EnumUtils.GetObjectiveUnitSubtype( objectiveType, unitTier );
        this.level = objectiveLevel;
    }
    public ObjectiveLevelContainer( string objectiveSubtype, int objectiveLevel )
    {
        this.subtype = objectiveSubtype;
        this.level = objectiveLevel;
    }

    public ObjectiveLevel GetObjectiveLevel()
    {
        if( objectiveLevel != null )
        {
            return objectiveLevel;
        }

        Player player = Player.GetCurrentPlayer();
        var objective = player.Controller.objectiveCache.Objectives.Get( subtype );
        if( objective == null )
        {
            return null;
        }

        // If GetLevelAt returns null the field stays null, so the next call looks again.
        objectiveLevel = objective.GetLevelAt( level );
        return objectiveLevel;
    }
}
