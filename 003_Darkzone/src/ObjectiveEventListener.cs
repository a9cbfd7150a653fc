/*
 * Turns player research, structure and counter events into objective Complete events. Set attaches
 * three handlers to PlayerEvents and Unset removes the same three. Each handler matches its event
 * against the objective definitions in the shared ObjectiveCache. On a match, FireCompleteEvent
 * raises a Complete event carrying the player's own copy of that objective, or the cached
 * definition when the player has none.
 */
using MeltaTro.Data;
using System.Collections.Generic;


public class ObjectiveEventListener
{
    /// <summary>
    /// Objective definitions that every lookup scans; this class reads the list but never changes
    /// it.
    /// </summary>
    private ObjectiveCache cache;

    public ObjectiveEventListener( ObjectiveCache cache )
    {
        this.cache = cache;
    }

    /// <summary>
    /// Subscribes to the PlayerEvents instance that exists at call time; if there is none, nothing
    /// is attached and this listener fires nothing.
    /// </summary>
    public void Set()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if( playerEvents != null )
        {
            playerEvents.ResearchEvent += OnResearchEvent;
            playerEvents.StructureEvent += OnStructureEvent;
            playerEvents.CounterEvent += OnCounterEvent;
        }
    }

    /// <summary>
    /// Detaches from whatever PlayerEvents.Get returns now; handlers attached to an earlier, since
    /// replaced instance stay attached.
    /// </summary>
    public void Unset()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if( playerEvents != null )
        {
            playerEvents.ResearchEvent -= OnResearchEvent;
            playerEvents.StructureEvent -= OnStructureEvent;
            playerEvents.CounterEvent -= OnCounterEvent;
        }
    }

    /// <summary>
    /// Only completed constructions matter. When no other structure of the same subtype is at this
    /// level or higher, the structure-category lookup runs; otherwise the key-category lookup
    /// checks structure counts.
    /// </summary>
    private void OnStructureEvent( object sender, System.EventArgs e )
    {
        StructureEventArgs args = (StructureEventArgs) e;
        Structure builtStructure = args.Structure;

        if( args.EventType == StructureEventType.StructureConstructionCompleted )
        {
            if( IsFirstStructureAtLevel( builtStructure ) )
            {
                Objective cachedObjective = GetStructureCachedObjective( builtStructure, ObjectiveType.Structure );
                if( cachedObjective == null )
                {
                    return;
                }
                FireCompleteEvent( cachedObjective );
            }
            else //if we have x number of structure y
            {
                Objective cachedObjective = GetMultipleStructureCachedObjective( builtStructure, ObjectiveType.Key );
                if( cachedObjective == null )
                {
                    return;
                }
                FireCompleteEvent( cachedObjective );
            }
        }
    }

    /// <summary>
    /// Returns false when any other structure in the same city with the same subtype has an equal
    /// or higher level. Example: a second subtype A structure reaching level 3 while another A is
    /// at level 3 gives false; raising the only A to level 4 gives true.
    /// </summary>
    private bool IsFirstStructureAtLevel( Structure builtStructure )
    {
        City playersCity = builtStructure.City;
        List<Structure> structures = playersCity.GetStructures();
        for( int i = 0; i < structures.Count; i++ )
        {
            Structure structure = structures[i];
            // ReferenceEquals keeps the built structure from being compared with itself.
            if( !ReferenceEquals( structure, builtStructure ) &&
                    structure.Level >= builtStructure.Level &&
                    structure.Subtype.Equals( builtStructure.Subtype ) )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For an added or updated counter, finds the objectives whose level 1 requires that counter.
    /// For each of them it walks the levels above the player's current level in order: a level
    /// already met at the previous quantity is skipped, a level newly met at the new quantity fires
    /// Complete, and the first level still unmet stops the walk.
    /// </summary>
    private void OnCounterEvent( object sender, System.EventArgs e )
    {
        CounterEventArgs args = (CounterEventArgs) e;
        Counter counter = args.counter;

        if( args.eventType == CounterEventType.Updated || args.eventType == CounterEventType.Added )
        {
            List<Objective> affectedObjectives = GetAffectedObjectives( counter.Subtype );
            if( affectedObjectives == null )
            {
                return;
            }

            Player player = Player.GetCurrentPlayer();
            if( player == null )
            {
                return;
            }

            for( int i = 0; i < affectedObjectives.Count; i++ )
            {
                Objective cachedObjective = affectedObjectives[i];

                Objective playerObjective = player.GetObjective( cachedObjective.Subtype );
                // A player without this objective counts as level 0, so the walk starts at index
                // 1. Example: a player at level 2 of an objective with 5 entries in Levels checks
                // indexes 3 and 4.
                int curLevel = playerObjective != null ? playerObjective.Level : 0;
                for( int j = curLevel + 1; j < cachedObjective.Levels.Count; j++ )
                {
                    ObjectiveLevel objectiveLevel = cachedObjective.Levels[j];
                    if( IsObjectiveLevelCompleteWith( objectiveLevel, counter.Subtype, args.previousQuantity ) )
                    {
                        continue;
                    }
                    // One counter change can fire Complete several times for the same objective.
                    // Example: previous quantity 5, new quantity 20, levels needing 10 and 20 fire
                    // once each.
                    if( IsObjectiveLevelCompleteWith( objectiveLevel, counter.Subtype, args.quantity ) )
                    {
                        FireCompleteEvent( cachedObjective );
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests a level against a given quantity for one counter: requirements on that counter compare
    /// the quantity with the required amount, and every other requirement is checked for the
    /// current player with null passed for the city. This lets the caller test the same level
    /// against the old and the new quantity.
    /// </summary>
    private bool IsObjectiveLevelCompleteWith( ObjectiveLevel objectiveLevel, string counterSubtype, long quantity )
    {
        Player player = Player.GetCurrentPlayer();

        // Loop over each objective requirement
        for( int i = 0; i < objectiveLevel.requirements.Count; i++ )
        {
            Requirement requirement = objectiveLevel.requirements[i];

            if( requirement.Subtype.Equals( "counter" ) && requirement.TargetSubtype.Equals( counterSubtype ) )
            {
                if( quantity < requirement.Quantity )
                {
                    return false;
                }
            }
            // else if requirement that doesn't check out, return false
            else if( !requirement.CheckRequirementMet( player, null ) )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Every caller gets here only after a non-null current player was found, so the player is not
    /// checked again.
    /// </summary>
    private void FireCompleteEvent( Objective cachedObjective )
    {
        Player player = Player.GetCurrentPlayer();

        // If Objective is complete
        Objective playerObjective = player.GetObjective( cachedObjective.Subtype );
        // The player's own instance is preferred so listeners receive it with its Level; otherwise
        // the cached definition is sent.
        if( playerObjective == null )
        {
            playerObjective = cachedObjective;
        }

        // Send out event
        PlayerEvents.FireObjectiveEvent( new ObjectiveEventArgs( playerObjective, null, ObjectiveEventArgs.ObjectiveEventType.Complete ) );
    }

    /// <summary>
    /// A completed research is matched against research-category objectives, using only their level
    /// 1 requirements.
    /// </summary>
    private void OnResearchEvent( object sender, System.EventArgs e )
    {
        ResearchEventArgs args = (ResearchEventArgs) e;
        Research research = args.Research;

        if( args.EventType == ResearchEventType.ResearchCompleted )
        {
            Objective cachedObjective = GetCachedObjective( research );
            if( cachedObjective == null )
            {
                return;
            }
            FireCompleteEvent( cachedObjective );
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing matches, which is why the caller tests for
    /// null. Only level 1 requirements are examined, and the break adds each objective at most
    /// once.
    /// </summary>
    private List<Objective> GetAffectedObjectives( string counterSubtype )
    {
        List<Objective> objectives = cache.Objectives;
        List<Objective> affectedObjectives = null;

        for( int i = 0, n = objectives.Count; i < n; i++ )
        {
            Objective objective = objectives[i];
            ObjectiveLevel level = objective.GetLevelAt( 1 );
            if( level == null || level.requirements.Count == 0 )
            {
                continue;
            }

            for( int j = 0; j < level.requirements.Count; j++ )
            {
                Requirement requirement = level.requirements[j];

                if( requirement.Subtype.Equals( "counter" ) && requirement.TargetSubtype.Equals( counterSubtype ) )
                {
                    if( affectedObjectives == null )
                    {
                        affectedObjectives = new List<Objective>();
                    }
                    affectedObjectives.Add( objective );
                    break;
                }
            }
        }

        return affectedObjectives;
    }

    //can be used for objectives with structure level and quantity requirements combined with key building
    private Objective GetMultipleStructureCachedObjective( Structure structure, ObjectiveType objectiveType )
    {
        // Searches every level of key-category objectives for a met requirement on this
        // structure's subtype and type whose level equals the structure's new level and whose
        // quantity equals the city's count at that level. Example: a requirement for 3 structures
        // at level 5 matches when the third reaches level 5, but not when a fourth does.
        List<Objective> cachedObjectives = cache.Objectives;
        string categorySubType = EnumUtils.GetObjectiveSubtype( objectiveType );
        Player player = Player.GetCurrentPlayer();
        if( player == null )
        {
            return null;
        }
        City playerCity = player.GetHome();
        for( int i = 0; i < cachedObjectives.Count; i++ )
        {
            Objective cachedObjective = cachedObjectives[i];

            if( !cachedObjective.Category.Subtype.Equals( categorySubType ) )
            {
                continue;
            }

            for( int j = 0; j < cachedObjective.Levels.Count; j++ )
            {
                ObjectiveLevel level = cachedObjective.GetLevelAt( j );
                for( int k = 0; k < level.requirements.Count; k++ )
                {
                    Requirement requirement = level.requirements[k];

                    if( requirement.TargetSubtype.Equals( structure.Subtype ) && requirement.CheckRequirementMet( player, playerCity ) )
                    {
                        // The requirement subtype must also equal the structure's type; a match on
                        // the target subtype alone is not enough.
                        if( !requirement.Subtype.Equals( structure.Type ) )
                        {
                            continue;
                        }

                        if( structure.Level == requirement.Level &&
                            playerCity.GetStructureCount( structure.Subtype, requirement.Level ) == requirement.Quantity )
                        {
                            return cachedObjective;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first structure-category objective whose level 1 has a met requirement that
    /// targets this structure's subtype and has the structure's type as its subtype.
    /// </summary>
    private Objective GetStructureCachedObjective( Structure structure, ObjectiveType objectiveType )
    {
        List<Objective> cachedObjectives = cache.Objectives;
        string categorySubType = EnumUtils.GetObjectiveSubtype( objectiveType );
        Player player = Player.GetCurrentPlayer();
        if( player == null )
        {
            return null;
        }
        City playerCity = player.GetHome();
        for( int i = 0; i < cachedObjectives.Count; i++ )
        {
            Objective cachedObjective = cachedObjectives[i];

            if( !cachedObjective.Category.Subtype.Equals( categorySubType ) )
            {
                continue;
            }

            ObjectiveLevel level = cachedObjective.GetLevelAt( 1 );
            for( int j = 0; j < level.requirements.Count; j++ )
            {
                Requirement requirement = level.requirements[j];

                if( requirement.TargetSubtype.Equals( structure.Subtype ) && requirement.CheckRequirementMet( player, playerCity ) )
                {
                    if( !requirement.Subtype.Equals( structure.Type ) )
                    {
                        continue;
                    }

                    return cachedObjective;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as for structures, but over research-category objectives, matching the
    /// research's subtype and type.
    /// </summary>
    private Objective GetCachedObjective( Research research )
    {
        List<Objective> cachedObjectives = cache.Objectives;
        string categorySubType = EnumUtils.GetObjectiveSubtype( ObjectiveType.Research );
        Player player = Player.GetCurrentPlayer();
        if( player == null )
        {
            return null;
        }
        City playerCity = player.GetHome();
        for( int i = 0; i < cachedObjectives.Count; i++ )
        {
            Objective cachedObjective = cachedObjectives[i];

            if( !cachedObjective.Category.Subtype.Equals( categorySubType ) )
            {
                continue;
            }

            ObjectiveLevel level = cachedObjective.GetLevelAt( 1 );
            for( int j = 0; j < level.requirements.Count; j++ )
            {
                Requirement requirement = level.requirements[j];

                if( requirement.TargetSubtype.Equals( research.Subtype ) && requirement.CheckRequirementMet( player, playerCity ) )
                {
                    if( !requirement.Subtype.Equals( research.Type ) )
                    {
                        continue;
                    }

                    return cachedObjective;
                }
            }
        }

        return null;
    }
}
