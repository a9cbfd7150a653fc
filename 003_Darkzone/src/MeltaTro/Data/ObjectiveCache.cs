/*
 * Holds a fixed, ordered table of priority objectives and answers queries against it: which entry
 * is current, which entries belong to a category, and short lists filtered by category, completion
 * and the current player's progress. The static GetPriorityObjectives builds the table, and the
 * constructor stores one copy per instance. Array position is the priority, and every query scans
 * the table from the front. Init loads the full objective list from MoldManager and switches on an
 * event listener, which Destroy switches off again. A category index is built lazily on the first
 * GetObjectiveCategory call and reused afterwards, while the filter methods either append to a
 * caller's list or return a new one, capped at a maximum.
 */
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MeltaTro.Data
{
    /// <summary>
    /// Each instance owns its own priority table, category index and listener. Only the table
    /// factory is static. So two caches never share NewPriorityObjective objects, and the reference
    /// comparison in ContainsObjective can only succeed between entries of the same instance. The
    /// subtype comparison that follows it does not have this limit, so lists built from different
    /// caches still deduplicate by subtype.
    /// </summary>
    public class ObjectiveCache
    {
        /// <summary>
        /// Stays null until Init runs. Each Init call replaces the reference with the list
        /// MoldManager returns, rather than merging new objectives into the old list. None of the
        /// query methods in this class read this list; they resolve objectives through each
        /// priority entry's GetObjective instead, so reloading it does not change any category or
        /// filter result.
        /// </summary>
        private List<Objective> objectives;//all Objectives in game
        /// <summary>
        /// Maps a category subtype to the priority entries in that category, in table order. It
        /// stays null until the first GetObjectiveCategory call, and that null is the only signal
        /// to build it. So it is filled once per cache and never rebuilt, even if entries that were
        /// skipped at build time later resolve to an objective with a category. Lists stored here
        /// are handed out by reference to callers.
        /// </summary>
        private Dictionary<string, List<NewPriorityObjective>> categoryMap;
        /// <summary>
        /// The priority table, set once in the constructor. Index order is the priority order:
        /// GetCurrentObjective returns the first incomplete slot, the category lists copy this
        /// order, and every filter fills its cap starting from index 0. So moving an entry changes
        /// what is shown first. readonly only fixes the array reference; the slots of this public
        /// array can still be reassigned, and a slot replaced after the category index was built is
        /// not reflected in that index.
        /// </summary>
        public readonly NewPriorityObjective[] priorityObjectives;

        /// <summary>
        /// Created once with a reference back to this cache and kept for the cache's whole
        /// lifetime. It is never replaced. It is only switched on by Init through Set and switched
        /// off by Destroy through Unset, so the same object receives both calls.
        /// </summary>
        private readonly ObjectiveEventListener eventListener;

        /// <summary>
        /// Construction needs no game data. It builds the table and the listener object but does
        /// not touch MoldManager or activate the listener. Both of those wait for Init, so a cache
        /// can be constructed and queried through the table-based methods before any objectives are
        /// loaded into the Objectives list.
        /// </summary>
        public ObjectiveCache()
        {
            // A readonly field can only be assigned in a constructor or an initializer, so the
            // assignment sits here. Each construction calls the factory again and gets a newly
            // built array of new entry objects, not a shared static array. Changes one cache makes
            // to its slots therefore never affect another cache.
            priorityObjectives = GetPriorityObjectives();
            // The listener is handed this instance before the constructor finishes, after the
            // table is already assigned on the previous line. Nothing activates the listener here:
            // Set is only called in Init, after the objectives list has been loaded.
            eventListener = new ObjectiveEventListener(this);
        }

        /// <summary>
        /// Returns the live list reference, not a copy. Callers see whichever list the latest Init
        /// stored, and any Add or Remove they make changes the cache's own list. The value is null
        /// before Init has run at least once.
        /// </summary>
        public List<Objective> Objectives
        {
            // There is no lazy load or null guard here. Code that may run before Init has to
            // handle a null result itself.
            get { return objectives; }
        }

        /// <summary>
        /// Loads the objective list and then activates the listener, in that order. If Init is
        /// called again, it reloads the list and calls Set a second time on the same listener; what
        /// a repeated Set does is up to the listener. Init does not reset the category index, so an
        /// index built earlier keeps its original contents.
        /// </summary>
        public void Init()
        {
            // The manager is fetched through its static accessor on every Init rather than kept in
            // a field. So each call reads from whichever MoldManager Get returns at that moment.
            MoldManager moldManager = MoldManager.Get();
            // Builds Objective instances from the ObjectiveMold definitions the manager holds, and
            // stores the returned list as it is. The type arguments pick the game-object type and
            // the mold type the manager converts between. The category index and filters do not
            // depend on this list.
            this.objectives = moldManager.GetMoldsAsGameObjects<Objective, ObjectiveMold>();

            // The listener is activated only after the objectives list has been assigned, so it is
            // switched on when the cache already has its objectives in place.
            eventListener.Set();
        }

        /// <summary>
        /// The counterpart of Init, and it only deactivates the listener. The loaded objectives,
        /// the priority table and any category index built so far are all kept, so the cache can
        /// still answer queries after Destroy, and a later Init can switch the listener on again.
        /// </summary>
        public void Destroy()
        {
            // Unset is called on the same listener object that Init called Set on. Destroy does
            // not check whether Init ever ran, so Unset is reached even on a cache that was never
            // initialised.
            eventListener.Unset();
        }

        /// <summary>
        /// Returns the priority entries whose objective's Category.Subtype equals the argument.
        /// Despite the parameter name, the lookup key is a category subtype, not an objective
        /// subtype. The list returned is the shared one stored in the index, so a caller that
        /// modifies it changes it for every later caller. Example: if slots 0 and 4 are the only
        /// entries in category X, passing X returns a two-item list with slot 0 first. Unknown
        /// categories, and categories whose entries were all skipped while the index was built,
        /// give null.
        /// </summary>
        public List<NewPriorityObjective> GetObjectiveCategory(string objectiveSubtype)
        {
            // The index is built lazily on first use, so entries are grouped by category only when
            // a category is first requested, not at construction or in Init.
            if (categoryMap == null)
            {
                // The map is assigned before it is filled so that CacheCategoryLists can add to
                // it. Because the guard above only tests this field, the build runs once per
                // cache. If it were to throw partway, the partially filled map would stay in place
                // and would not be rebuilt on later calls.
                categoryMap = new Dictionary<string, List<NewPriorityObjective>>();
                // One pass over the whole table fills every category at once, so later calls for
                // any category go straight to the dictionary lookup.
                CacheCategoryLists();
            }

            // The variable is initialised so the out argument has a defined starting value.
            // TryGetValue overwrites it on both a hit and a miss.
            List<NewPriorityObjective> categoryList = null;
            // TryGetValue leaves categoryList null on a miss, and that null is what the caller gets back.
            categoryMap.TryGetValue(objectiveSubtype, out categoryList);
            // A null return means the index has no list for that key. GetPriorityObjective relies
            // on exactly this null to return early without scanning.
            return categoryList;
        }

        /// <summary>
        /// Groups every resolvable priority entry under its objective's Category.Subtype. Walking
        /// the table in order and appending keeps each category list in table order, which
        /// GetPriorityObjective depends on to find the earliest slot at a level. Entries whose
        /// GetObjective returns null are left out silently. Resolved objectives with no Category
        /// are left out and logged. Example: with slots A (category X), B (null objective), C
        /// (category X) and D (no category), the map ends as X → [A, C], with one error logged for
        /// D.
        /// </summary>
        private void CacheCategoryLists()
        {
            // Visits slots in ascending index order, which is the order appended to each category
            // list.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Every slot is read once. Since each slot is visited only once, no entry can be
                // added to its list twice in one build.
                NewPriorityObjective priorityObjective = priorityObjectives[i];
                // GetObjective is evaluated for every entry at build time, so whether an entry is
                // indexed depends on what it resolves to at that moment. An entry that resolves
                // differently later is not re-sorted.
                Objective objective = priorityObjective.GetObjective();
                // Unlike the missing-category case below, this case is not logged. An entry that
                // cannot resolve its objective just does not appear in any category list.
                if (objective == null)
                {
                    // Skipping here also keeps the Category access below from running on a null
                    // objective.
                    continue;
                }

                // A resolved objective without a category has nothing to key on. It is reported
                // and skipped rather than stored under a placeholder key, so it can never be
                // returned by GetObjectiveCategory.
                if (objective.Category == null)
                {
                    // The message names the objective's own Subtype so the definition that lacks a
                    // category can be found. Because the build runs once per cache, each such
                    // objective is logged once per cache.
                    LogUtils.LogError("No category set for objective: " + objective.Subtype);
                    // Moving on keeps one bad definition from stopping the rest of the table from
                    // being indexed.
                    continue;
                }

                // This is the same find-or-create pattern as the lookup in GetObjectiveCategory.
                // TryGetValue leaves categoryList null when the category has not been seen yet in
                // this build.
                List<NewPriorityObjective> categoryList = null;
                // Keys use the dictionary's default string comparer, which is ordinal and
                // case-sensitive. So category subtypes that differ only in letter case end up in
                // separate lists.
                categoryMap.TryGetValue(objective.Category.Subtype, out categoryList);
                // A null value here means this is the first entry of its category reached in table
                // order.
                if (categoryList == null)
                {
                    // A new list is created for each category the first time that category is
                    // seen.
                    categoryList = new List<NewPriorityObjective>();
                    // The new list is stored before the entry is appended, so later entries of the
                    // same category find it and append to it. Add cannot hit a duplicate key,
                    // because the key was looked up just above and was missing.
                    categoryMap.Add(objective.Category.Subtype, categoryList);
                }
                // Appended at the end, so within a category the earlier table slot always comes
                // first.
                categoryList.Add(priorityObjective);
            }
        }

        /// <summary>
        /// Builds a fresh list of the table entries whose objective's Category.Subtype equals the
        /// argument, in table order. Nothing is cached: every call scans the whole table and
        /// returns a new list that the caller owns. Unlike CacheCategoryLists, it has no guard for
        /// an entry whose objective or category is missing, and it does not log.
        /// </summary>
        private List<NewPriorityObjective> CacheCategoryList(string objectiveCategorySubtype)
        {
            // A new list on every call, so callers may change it without affecting the cache's
            // index or other callers.
            List<NewPriorityObjective> result = new List<NewPriorityObjective>();

            // Scans all slots in priority order; there is no early exit and no cap on the result
            // size.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Each slot is read once per call.
                NewPriorityObjective priorityObjective = priorityObjectives[i];
                // The objective is resolved again on each call, so the result reflects what each
                // entry's GetObjective returns now. That differs from the index CacheCategoryLists
                // builds once and keeps.
                Objective objective = priorityObjective.GetObjective();
                // string.Equals(string) compares ordinally and case-sensitively. It returns false
                // for a null argument, so a null category subtype matches nothing and yields an
                // empty list.
                if (objective.Category.Subtype.Equals(objectiveCategorySubtype) == false)
                {
                    // Entries of other categories are passed over; the relative order of the
                    // matching ones is unchanged.
                    continue;
                }

                // Only matching entries reach this line, and every one of them is added.
                result.Add(priorityObjective);
            }

            // When nothing matches, the result is an empty list, never null.
            return result;
        }


        /// <summary>
        /// Returns the first entry in table order whose IsComplete is false, so the table order
        /// alone decides which objective is current. Example: if slots 0 to 3 report complete and
        /// slot 4 does not, slot 4 is returned even when slots further down are also incomplete.
        /// Once every entry reports complete, the result is null. It does not check whether the
        /// entry resolves to an objective, and it does not read the player's stored levels.
        /// </summary>
        public NewPriorityObjective GetCurrentObjective()
        {
            // A linear scan on every call with nothing cached, so completion changes show up on
            // the very next call.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Each slot is read in order from index 0.
                NewPriorityObjective priorityObjective = priorityObjectives[i];

                // Completion is judged only by the entry's own IsComplete. The player's stored
                // objective levels, which the AddFilteredObjectives overloads compare against, are
                // not read here.
                if (!priorityObjective.IsComplete())
                {
                    // Early return: incomplete entries later in the table are never looked at.
                    return priorityObjective;
                }
            }

            // Reached only when every slot reported complete, including when the table is empty.
            return null;
        }

        /// <summary>
        /// Finds the entry in a category whose level field equals the given level. It goes through
        /// GetObjectiveCategory, so the first argument is a category subtype, and the first such
        /// call in a cache builds the category index. Because the category lists keep table order,
        /// the earliest slot wins when several entries in the category share a level. Example: for
        /// a category list [E1 level 1, E2 level 2, E3 level 2], asking for level 2 returns E2. The
        /// result is null for an unknown category or a level no entry has.
        /// </summary>
        public NewPriorityObjective GetPriorityObjective(string objectiveSubtype, int level)
        {
            // Uses the shared list stored in the index; it is only read here, never modified.
            List<NewPriorityObjective> matchingObjectives = GetObjectiveCategory(objectiveSubtype);
            // No list for this key means the category is unknown or had no indexable entries, so
            // nothing can match.
            if (matchingObjectives == null)
            {
                // Returns before the loop, so a null list is never indexed.
                return null;
            }
            // Walks the category list in its stored order, which is table order.
            for (int i = 0; i < matchingObjectives.Count; i++)
            {
                // Entries are taken as stored; no completion or player check applies here.
                NewPriorityObjective matchingObjective = matchingObjectives[i];
                // This is an exact integer match against the entry's public level field. A level
                // the category does not contain, such as 0 or one past its highest, falls through
                // to the null below.
                if (matchingObjective.level == level)
                {
                    // The first match ends the search.
                    return matchingObjective;
                }
            }

            // The category exists but holds no entry at that level.
            return null;
        }

        // AddFilteredObjectives that supports multiple objective category subtypes
        public int AddFilteredObjectives(List<NewPriorityObjective> list, bool completedObjectivesOnly, int maximum, string[] objectiveCategorySubtypes)
        {
            // Appends to the caller's list up to maximum entries drawn from any of the given
            // categories. It skips the current objective, entries the player has already reached,
            // and subtypes already present in the list. The returned count covers only entries
            // added by this call, not items the list held before. Example: with a list holding 2
            // items, maximum 3 and five qualifying entries, three are appended, list.Count becomes
            // 5, and 3 is returned. When completedObjectivesOnly is true, only entries reporting
            // complete are appended.
            int gatheredCount = 0;
            // The player is fetched once, so every entry in the scan is checked against the same
            // player's stored objectives.
            Player player = Player.GetCurrentPlayer();

            // Computed once before the loop rather than per entry. It is the first incomplete slot
            // in table order, or null when every slot reports complete.
            NewPriorityObjective currentObj = GetCurrentObjective();
            // Scans the whole table in priority order, so earlier slots fill the list first and
            // the cap cuts off later ones.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // o is the table entry; objective, below, is what that entry resolves to.
                NewPriorityObjective o = priorityObjectives[i];
                // Resolved here, but only tested for null after the current-objective check, which
                // reads only the entry itself.
                Objective objective = o.GetObjective();
                // Skips incomplete entries whose subtype matches the current objective, the
                // current objective included, so the list shows objectives other than the one
                // already in focus. Complete entries of that subtype still pass. When currentObj
                // is null, every slot reported complete, so the left operand is false here and
                // currentObj is never dereferenced, as long as completion does not change between
                // the two scans.
                if (!o.IsComplete() && o.objectiveSubtype.Equals(currentObj.objectiveSubtype))
                {
                    // Skipped entries do not count toward maximum.
                    continue;
                }

                // An entry without a resolved objective, or whose objective has no category,
                // cannot be tested against the category array, so it is dropped before
                // MatchAnyCategory reads Category.Subtype.
                if (objective == null || objective.Category == null)
                {
                    // These entries are passed over without logging, unlike the index build, which
                    // logs missing categories.
                    continue;
                }

                // Check at least one of objective category subtypes matches
                if (!MatchAnyCategory(objective, objectiveCategorySubtypes))
                {
                    // None of the requested categories matched, including the case of an empty
                    // array.
                    continue;
                }

                // Check if objective is accomplished
                Objective playerObjective = player.GetObjective(objective.Subtype);
                // An entry counts as reached when the player's stored objective with the same
                // Subtype has a Level at or above the entry's level. Example: a stored Level of 3
                // skips entries of that subtype at levels 1 to 3 and lets level 4 through. A null
                // result means the player has no stored progress for that subtype, so the entry
                // stays in the running.
                if (playerObjective != null && playerObjective.Level >= o.level)
                {
                    // Reached entries are skipped whatever the completedObjectivesOnly flag says.
                    continue;
                }

                // The duplicate check compares by reference or by objectiveSubtype, so at most one
                // entry per subtype ends up in the list, counting items the caller placed there
                // before the call. The earliest qualifying slot of a subtype is the one that gets
                // in.
                if (!ContainsObjective(list, o))
                {
                    // With the flag false, every entry that survived the filters is added. With it
                    // true, only entries whose IsComplete is also true are added.
                    if (!completedObjectivesOnly || o.IsComplete())
                    {
                        // The entry is appended at the end, after anything already in the caller's
                        // list.
                        list.Add(o);
                        // Counts only additions made by this call, which is what the cap and the
                        // return value use; list.Count is not consulted.
                        gatheredCount++;

                        // Checked with equality straight after each addition. A maximum of 0 or
                        // below is never hit, because the count is already 1 at the first check,
                        // so the scan then adds every qualifying entry. Example: with maximum 2,
                        // the method returns as soon as the second entry is appended.
                        if (gatheredCount == maximum)
                        {
                            // The early exit leaves the rest of the table unscanned.
                            return gatheredCount;
                        }
                    }
                }

            }

            // Fewer than maximum entries qualified. The count may be 0, and the list is then
            // unchanged.
            return gatheredCount;
        }

        /// <summary>
        /// Returns true when the objective's Category.Subtype equals at least one string in the
        /// array, compared ordinally and case-sensitively. An empty array returns false, so
        /// AddFilteredObjectives adds nothing when given one. The caller has already ruled out a
        /// null Category. A null element in the array simply fails to match.
        /// </summary>
        private bool MatchAnyCategory(Objective objective, string[] objectiveCategorySubtypes)
        {
            // Scans the array in order and stops at the first match, so duplicates in the array
            // cost nothing extra.
            for (int i = 0; i < objectiveCategorySubtypes.Length; i++)
            {
                // string.Equals(string) returns false rather than throwing when the array element
                // is null.
                if (objective.Category.Subtype.Equals(objectiveCategorySubtypes[i]))
                {
                    // One matching category is enough.
                    return true;
                }
            }

            // No element matched.
            return false;
        }

        /// <summary>
        /// Appends up to maximum entries from one category to the caller's list, in two passes over
        /// the table: first entries reporting complete, then the remaining ones, so completed
        /// entries come first. Both passes skip entries the player has already reached and subtypes
        /// already in the list, and they share one count. Example: with maximum 4 and three
        /// complete qualifying entries, pass one adds those three and pass two adds the first
        /// remaining qualifying entry. It does not skip the current objective and returns nothing.
        /// </summary>
        public void AddFilteredObjectives(List<NewPriorityObjective> list, string objectiveCategorySubtype, int maximum = 4)
        {
            // Shared by both loops, so the cap applies to the total added by this call. Items
            // already in the list before the call do not count toward it.
            int gatheredCount = 0;
            // Fetched once and used for the reached-level check in both passes.
            Player player = Player.GetCurrentPlayer();

            // First pass: only entries that report complete can be added.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Slots are read in table order, so among completed entries the earlier slot is
                // added first.
                NewPriorityObjective o = priorityObjectives[i];
                // Resolved per entry, because the category filter needs the objective's Category.
                Objective objective = o.GetObjective();
                // The null tests short-circuit before Subtype is read, and only an exact ordinal
                // match with the single requested category passes.
                if (objective == null || objective.Category == null || !objective.Category.Subtype.Equals(objectiveCategorySubtype))
                {
                    // Entries from other categories, or ones that did not resolve, are ignored in
                    // this pass.
                    continue;
                }

                // Check if objective is accomplished
                Objective playerObjective = player.GetObjective(objective.Subtype);
                // The reached-level rule matches the array overload: a stored Level at or above
                // the entry's level skips it.
                if (playerObjective != null && playerObjective.Level >= o.level)
                {
                    // A reached entry is skipped here and again in the second pass, so it is never
                    // added.
                    continue;
                }

                // Requires IsComplete and no item of the same subtype already in the list. An
                // entry turned away here only for being incomplete gets another chance in the
                // second pass.
                if (!ContainsObjective(list, o) && o.IsComplete())
                {
                    // Completed entries are appended ahead of anything the second pass adds.
                    list.Add(o);
                    // Counts additions from this call only.
                    gatheredCount++;

                    // Equality is tested after each add. A maximum of 0 or below never triggers,
                    // so both passes run to the end and add everything that qualifies. The default
                    // of 4 applies when the caller leaves the argument out.
                    if (gatheredCount == maximum)
                    {
                        // Returning here skips the second pass entirely once completed entries
                        // alone reach the cap.
                        return;
                    }
                }
            }

            // The second pass goes over the full table with the same filters but no completion
            // test. Entries added in the first pass are now in the list, so ContainsObjective
            // turns them away. The entries appended here are the ones not yet added, in table
            // order, which in practice are mostly the incomplete ones.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // A fresh scan from slot 0, so incomplete entries are added in table order as
                // well.
                NewPriorityObjective o = priorityObjectives[i];
                // Resolved again for this pass rather than reused from the first loop.
                Objective objective = o.GetObjective();

                // The same guard as in the first pass: a null objective or category, or a
                // different category subtype, drops the entry.
                if (objective == null || objective.Category == null || !objective.Category.Subtype.Equals(objectiveCategorySubtype))
                {
                    // Filtered entries are passed over without logging.
                    continue;
                }

                // Check if objective is accomplished
                Objective playerObjective = player.GetObjective(objective.Subtype);
                // Rechecked because this loop visits every slot again, including ones the first
                // pass never reached after filtering.
                if (playerObjective != null && playerObjective.Level >= o.level)
                {
                    // Reached entries stay out of the list in this pass too.
                    continue;
                }

                // With no completion filter, this admits incomplete entries and any complete ones
                // whose subtype was not yet taken. A slot whose subtype was added in pass one is
                // turned away even though it is a different table slot.
                if (!ContainsObjective(list, o))
                {
                    // Appended after the completed entries from pass one.
                    list.Add(o);
                    // Continues the count carried over from the first pass.
                    gatheredCount++;

                    // The cap can be reached partway through the remaining entries.
                    if (gatheredCount == maximum)
                    {
                        // The method has no return value, so callers read list.Count to see how
                        // many entries arrived.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Treats an entry as present when the list holds the same object or any item with an equal
        /// objectiveSubtype, so different table slots with the same subtype count as one. The scan
        /// is linear, one comparison per list item on every call, so gathering into a long list is
        /// quadratic overall. An empty list returns false at once.
        /// </summary>
        private bool ContainsObjective(List<NewPriorityObjective> list, NewPriorityObjective other)
        {
            // Walks the caller's list from the front.
            for (int i = 0; i < list.Count; i++)
            {
                // Items placed in the list by the caller are checked just like ones added by this
                // class.
                NewPriorityObjective item = list[i];
                // The cheap reference check comes first and catches the identical object. The
                // subtype comparison then calls Equals on the list item's objectiveSubtype, which
                // is ordinal and case-sensitive and needs that item's subtype to be set.
                if (object.ReferenceEquals(item, other) || item.objectiveSubtype.Equals(other.objectiveSubtype))
                {
                    // The first hit ends the scan.
                    return true;
                }
            }

            // No item shares the reference or the subtype.
            return false;
        }

        /// <summary>
        /// Builds a new list of up to maximum entries from one category: entries reporting complete
        /// first, then incomplete ones, each group in table order. Unlike the AddFilteredObjectives
        /// overloads, it ignores the player's stored levels and does not collapse repeated
        /// subtypes, so several slots with the same subtype can appear. Example: with maximum 4 and
        /// a category holding complete A and B and incomplete C, D and E in that table order, the
        /// result is [A, B, C, D].
        /// </summary>
        public List<NewPriorityObjective> GetFilteredObjectives(string objectiveCategorySubtype, int maximum = 4)
        {
            // Capacity is preallocated to maximum. A negative maximum makes the List constructor
            // throw ArgumentOutOfRangeException before any scan. A maximum of 0 is accepted, but
            // the equality check below never meets it, so the list is then uncapped.
            List<NewPriorityObjective> result = new List<NewPriorityObjective>(maximum);

            // First pass: collects the complete entries of the category in table order.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Each slot is read once in this pass.
                NewPriorityObjective priorityObjective = priorityObjectives[i];
                // Resolved so the category can be compared; entries that do not resolve are
                // dropped by the guard below.
                Objective objective = priorityObjective.GetObjective();
                // The null tests short-circuit before Subtype is read, and only an exact ordinal
                // match passes.
                if (objective == null || objective.Category == null || !objective.Category.Subtype.Equals(objectiveCategorySubtype))
                {
                    // Entries outside the category are ignored without logging.
                    continue;
                }
                // Only complete entries are taken in the first pass; incomplete ones are left for
                // the second.
                if (priorityObjective.IsComplete())
                {
                    // Appended in table order.
                    result.Add(priorityObjective);
                    // The list started empty, so Count equals the number of entries added by this
                    // call.
                    if (result.Count == maximum)
                    {
                        // Returns early when complete entries alone fill the cap, so the second
                        // scan never runs.
                        return result;
                    }
                }
            }

            // Second pass: fills the remaining room with incomplete entries of the category.
            for (int i = 0; i < priorityObjectives.Length; i++)
            {
                // Each slot is read again from index 0.
                NewPriorityObjective priorityObjective = priorityObjectives[i];
                // Resolved again rather than reused from the first loop.
                Objective objective = priorityObjective.GetObjective();
                // Completed entries are excluded explicitly here because this method has no
                // duplicate check. Without the IsComplete test, the second pass would add every
                // completed entry a second time.
                if (objective == null || objective.Category == null || !objective.Category.Subtype.Equals(objectiveCategorySubtype) || priorityObjective.IsComplete())
                {
                    // Entries failing any part of the guard are passed over.
                    continue;
                }
                // Incomplete entries follow all completed ones in the result.
                result.Add(priorityObjective);
                // The same equality cap as in the first pass, counting across both passes.
                if (result.Count == maximum)
                {
                    // Early return once the cap is met partway through the incomplete entries.
                    return result;
                }
            }

            // Fewer than maximum matches in total. The result may be empty but is never null.
            return result;
        }

        /// <summary>
        /// Builds a new table on every call with fresh NewPriorityObjective instances, so each
        /// caller gets an independent array. It is public and static, so it can be called without a
        /// cache; the constructor stores the result of one call. The entry order is the priority
        /// order that every query in the class walks.
        /// </summary>
        public static NewPriorityObjective[] GetPriorityObjectives()
        {
            // Array order matters: GetCurrentObjective returns the first incomplete slot, category
            // lists copy this order, and the filters fill their caps from the top. Entries use
            // constructor overloads taking a StructureType, ObjectiveTypeKey,
            // ObjectiveTypeResearch or ObjectiveTypeHero value plus a level, or a UnitTypes value
            // plus two numbers whose meaning belongs to the NewPriorityObjective constructor. Many
            // subtypes recur at rising levels, interleaved with others, so inserting or moving a
            // line changes which objective comes next. Example: Headquarters level 1 is slot 0 and
            // Headquarters level 2 is slot 4.
            return new NewPriorityObjective[]
            {
                new NewPriorityObjective(StructureType.Headquarters, 1),
                new NewPriorityObjective(StructureType.HydroponicFarm, 1),
                new NewPriorityObjective(StructureType.AlloyRefinery, 1),
                new NewPriorityObjective(StructureType.Wall, 1),
                new NewPriorityObjective(StructureType.Headquarters, 2),
                new NewPriorityObjective(StructureType.Barracks, 1),
                new NewPriorityObjective(StructureType.BlackMarket, 1),
                new NewPriorityObjective(StructureType.OilRig, 1),
                new NewPriorityObjective(StructureType.Airstrip, 1),
                new NewPriorityObjective(StructureType.SupplyDepot, 1),
                new NewPriorityObjective(StructureType.MedicalBay, 1),
                new NewPriorityObjective(StructureType.SatelliteUplink, 1),
                new NewPriorityObjective(StructureType.AlloyRefinery, 2),
                new NewPriorityObjective(StructureType.Wall, 2),
                new NewPriorityObjective(StructureType.Headquarters, 3),
                new NewPriorityObjective(StructureType.ResearchLab, 1),
                new NewPriorityObjective(StructureType.OilRig, 2),
                new NewPriorityObjective(StructureType.BlackMarket, 2),
                new NewPriorityObjective(StructureType.HydroponicFarm, 2),
                new NewPriorityObjective(StructureType.CommandPost, 1),
                new NewPriorityObjective(ObjectiveTypeKey.VisitRegionMap, 1),
                new NewPriorityObjective(StructureType.Engineering, 1),
                new NewPriorityObjective(StructureType.Factory, 1),
                new NewPriorityObjective(StructureType.Turret, 1),
                new NewPriorityObjective(StructureType.AlloyRefinery, 3),
                new NewPriorityObjective(StructureType.Wall, 3),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleTurrets, 1),
                new NewPriorityObjective(StructureType.Headquarters, 4),
                new NewPriorityObjective(ObjectiveTypeKey.JoinAnAlliance, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 1),
                new NewPriorityObjective(StructureType.Barracks, 2),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveTroopTraining, 1),
                new NewPriorityObjective(StructureType.ResearchLab, 2),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAutomatedFactories, 1),
                new NewPriorityObjective(StructureType.GlobalNetwork, 1),
                new NewPriorityObjective(StructureType.Containment, 1),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 1),
                new NewPriorityObjective(StructureType.OilRig, 3),
                new NewPriorityObjective(StructureType.HydroponicFarm, 3),
                new NewPriorityObjective(StructureType.BlackMarket, 3),
                new NewPriorityObjective(StructureType.MedicalBay, 2),
                new NewPriorityObjective(StructureType.Engineering, 2),
                new NewPriorityObjective(StructureType.Factory, 2),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 1),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 1),
                new NewPriorityObjective(StructureType.Airstrip, 2),
                new NewPriorityObjective(StructureType.Turret, 2),
                new NewPriorityObjective(StructureType.SupplyDepot, 2),
                new NewPriorityObjective(StructureType.CommandPost, 2),
                new NewPriorityObjective(StructureType.Containment, 2),
                new NewPriorityObjective(StructureType.ResearchLab, 3),
                new NewPriorityObjective(StructureType.ShardCondenser, 1),
                new NewPriorityObjective(StructureType.ShardCondenser, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 2),
                new NewPriorityObjective(StructureType.HydroponicFarm, 4),
                new NewPriorityObjective(StructureType.OilRig, 4),
                new NewPriorityObjective(StructureType.BlackMarket, 4),
                new NewPriorityObjective(StructureType.AlloyRefinery, 4),
                new NewPriorityObjective(StructureType.Airstrip, 3),
                new NewPriorityObjective(StructureType.GlobalNetwork, 2),
                new NewPriorityObjective(StructureType.SatelliteUplink, 2),
                new NewPriorityObjective(StructureType.Barracks, 3),
                new NewPriorityObjective(StructureType.CommandPost, 3),
                new NewPriorityObjective(StructureType.MedicalBay, 3),
                new NewPriorityObjective(StructureType.SupplyDepot, 3),
                new NewPriorityObjective(StructureType.Engineering, 3),
                new NewPriorityObjective(StructureType.Factory, 3),
                new NewPriorityObjective(StructureType.Turret, 3),
                new NewPriorityObjective(StructureType.Wall, 4),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleFarms, 1),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleOilRigs, 1),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleBlackMarkets, 1),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleAlloyRefinery, 1),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleSupplyDepot, 1),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 1),
                new NewPriorityObjective(ObjectiveTypeKey.AllianceHelp, 1),
                new NewPriorityObjective(StructureType.Headquarters, 5),
                new NewPriorityObjective(StructureType.HydroponicFarm, 5),
                new NewPriorityObjective(StructureType.OilRig, 5),
                new NewPriorityObjective(StructureType.AlloyRefinery, 5),
                new NewPriorityObjective(StructureType.BlackMarket, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 1),
                new NewPriorityObjective(StructureType.ResearchLab, 4),
                new NewPriorityObjective(StructureType.ShardCondenser, 3),
                new NewPriorityObjective(StructureType.Barracks, 4),
                new NewPriorityObjective(StructureType.CommandPost, 4),
                new NewPriorityObjective(StructureType.MedicalBay, 4),
                new NewPriorityObjective(StructureType.Engineering, 4),
                new NewPriorityObjective(StructureType.Factory, 4),
                new NewPriorityObjective(StructureType.SatelliteUplink, 3),
                new NewPriorityObjective(StructureType.SatelliteUplink, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 1),
                new NewPriorityObjective(StructureType.SecurityStation, 1),
                new NewPriorityObjective(StructureType.SecurityStation, 2),
                new NewPriorityObjective(StructureType.ResearchLab, 5),
                new NewPriorityObjective(StructureType.ShardCondenser, 4),
                new NewPriorityObjective(StructureType.Barracks, 5),
                new NewPriorityObjective(StructureType.Engineering, 5),
                new NewPriorityObjective(StructureType.Factory, 5),
                new NewPriorityObjective(StructureType.Wall, 5),
                new NewPriorityObjective(StructureType.SupplyDepot, 4),
                new NewPriorityObjective(StructureType.SupplyDepot, 5),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleTurrets, 2),
                new NewPriorityObjective(StructureType.Shelter, 1),
                new NewPriorityObjective(StructureType.Headquarters, 6),
                new NewPriorityObjective(StructureType.HydroponicFarm, 6),
                new NewPriorityObjective(StructureType.OilRig, 6),
                new NewPriorityObjective(StructureType.AlloyRefinery, 6),
                new NewPriorityObjective(StructureType.BlackMarket, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveFortifiedDefenses, 1),
                new NewPriorityObjective(StructureType.Airstrip, 4),
                new NewPriorityObjective(StructureType.Airstrip, 5),
                new NewPriorityObjective(StructureType.MedicalBay, 5),
                new NewPriorityObjective(StructureType.CommandPost, 5),
                new NewPriorityObjective(StructureType.Containment, 3),
                new NewPriorityObjective(StructureType.Containment, 4),
                new NewPriorityObjective(StructureType.GlobalNetwork, 3),
                new NewPriorityObjective(StructureType.GlobalNetwork, 4),
                new NewPriorityObjective(StructureType.SatelliteUplink, 5),
                new NewPriorityObjective(StructureType.SecurityStation, 3),
                new NewPriorityObjective(StructureType.SecurityStation, 4),
                new NewPriorityObjective(StructureType.Barracks, 6),
                new NewPriorityObjective(StructureType.Engineering, 6),
                new NewPriorityObjective(StructureType.CommandPost, 6),
                new NewPriorityObjective(StructureType.ResearchLab, 6),
                new NewPriorityObjective(StructureType.ShardCondenser, 5),
                new NewPriorityObjective(StructureType.MedicalBay, 6),
                new NewPriorityObjective(StructureType.Turret, 4),
                new NewPriorityObjective(StructureType.Turret, 5),
                new NewPriorityObjective(StructureType.GlobalNetwork, 5),
                new NewPriorityObjective(StructureType.SupplyDepot, 6),
                new NewPriorityObjective(StructureType.GlobalNetwork, 6),
                new NewPriorityObjective(StructureType.Factory, 6),
                new NewPriorityObjective(StructureType.Wall, 6),
                new NewPriorityObjective(ObjectiveTypeKey.ObjectivesCompleted, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveBasicDefenseTier1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAdvancedDefenseTier1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAirDefenseTier1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveExperimentalDefenseTier1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 3),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 1),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 1),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 1),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 3),
                new NewPriorityObjective(StructureType.Shelter, 2),
                new NewPriorityObjective(StructureType.Headquarters, 7),
                new NewPriorityObjective(StructureType.HydroponicFarm, 7),
                new NewPriorityObjective(StructureType.OilRig, 7),
                new NewPriorityObjective(StructureType.AlloyRefinery, 7),
                new NewPriorityObjective(StructureType.BlackMarket, 7),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 2),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 2),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 2),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 2),
                new NewPriorityObjective(StructureType.Airstrip, 6),
                new NewPriorityObjective(StructureType.Barracks, 7),
                new NewPriorityObjective(StructureType.MedicalBay, 7),
                new NewPriorityObjective(StructureType.SupplyDepot, 7),
                new NewPriorityObjective(StructureType.CommandPost, 7),
                new NewPriorityObjective(StructureType.ResearchLab, 7),
                new NewPriorityObjective(StructureType.ShardCondenser, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 2),
                new NewPriorityObjective(StructureType.Engineering, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostDepotI, 1),
                new NewPriorityObjective(StructureType.Wall, 7),
                new NewPriorityObjective(StructureType.Airstrip, 7),
                new NewPriorityObjective(StructureType.SatelliteUplink, 6),
                new NewPriorityObjective(StructureType.SatelliteUplink, 7),
                new NewPriorityObjective(StructureType.Factory, 7),
                new NewPriorityObjective(StructureType.SecurityStation, 5),
                new NewPriorityObjective(StructureType.SecurityStation, 6),
                new NewPriorityObjective(StructureType.Containment, 5),
                new NewPriorityObjective(StructureType.Containment, 6),
                new NewPriorityObjective(StructureType.Turret, 6),
                new NewPriorityObjective(StructureType.Turret, 7),
                new NewPriorityObjective(StructureType.GlobalNetwork, 7),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 2),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 2),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 2),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 4),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeDropships, 1),
                new NewPriorityObjective(StructureType.Shelter, 3),
                new NewPriorityObjective(StructureType.Headquarters, 8),
                new NewPriorityObjective(StructureType.HydroponicFarm, 8),
                new NewPriorityObjective(StructureType.OilRig, 8),
                new NewPriorityObjective(StructureType.AlloyRefinery, 8),
                new NewPriorityObjective(StructureType.BlackMarket, 8),
                new NewPriorityObjective(StructureType.SecurityStation, 7),
                new NewPriorityObjective(StructureType.SupplyDepot, 8),
                new NewPriorityObjective(StructureType.GlobalNetwork, 8),
                new NewPriorityObjective(StructureType.SecurityStation, 8),
                new NewPriorityObjective(StructureType.Engineering, 8),
                new NewPriorityObjective(StructureType.Turret, 8),
                new NewPriorityObjective(StructureType.Factory, 8),
                new NewPriorityObjective(StructureType.Wall, 8),
                new NewPriorityObjective(StructureType.Airstrip, 8),
                new NewPriorityObjective(StructureType.Containment, 7),
                new NewPriorityObjective(StructureType.ResearchLab, 8),
                new NewPriorityObjective(StructureType.ShardCondenser, 7),
                new NewPriorityObjective(StructureType.Containment, 8),
                new NewPriorityObjective(StructureType.Barracks, 8),
                new NewPriorityObjective(StructureType.MedicalBay, 8),
                new NewPriorityObjective(StructureType.CommandPost, 8),
                new NewPriorityObjective(StructureType.HeroArmory, 1),
                new NewPriorityObjective(StructureType.HeroArmory, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryTier2, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryTier2, 1),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleTier2, 1),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleTier2, 1),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 1),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 1),
                new NewPriorityObjective(StructureType.SatelliteUplink, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleFarms, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleOilRigs, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleBlackMarkets, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleAlloyRefinery, 2),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank1, 2),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 2),
                new NewPriorityObjective(ObjectiveTypeKey.CaptureSectors, 1),
                new NewPriorityObjective(StructureType.Shelter, 4),
                new NewPriorityObjective(StructureType.Headquarters, 9),
                new NewPriorityObjective(StructureType.HydroponicFarm, 9),
                new NewPriorityObjective(StructureType.OilRig, 9),
                new NewPriorityObjective(StructureType.AlloyRefinery, 9),
                new NewPriorityObjective(StructureType.BlackMarket, 9),
                new NewPriorityObjective(StructureType.Barracks, 9),
                new NewPriorityObjective(StructureType.Wall, 9),
                new NewPriorityObjective(StructureType.Airstrip, 9),
                new NewPriorityObjective(StructureType.Engineering, 9),
                new NewPriorityObjective(StructureType.Factory, 9),
                new NewPriorityObjective(StructureType.Turret, 9),
                new NewPriorityObjective(StructureType.MedicalBay, 9),
                new NewPriorityObjective(StructureType.ResearchLab, 9),
                new NewPriorityObjective(StructureType.ShardCondenser, 8),
                new NewPriorityObjective(StructureType.CommandPost, 9),
                new NewPriorityObjective(StructureType.HeroArmory, 3),
                new NewPriorityObjective(StructureType.HeroArmory, 4),
                new NewPriorityObjective(StructureType.SupplyDepot, 9),
                new NewPriorityObjective(StructureType.GlobalNetwork, 9),
                new NewPriorityObjective(StructureType.SecurityStation, 9),
                new NewPriorityObjective(StructureType.SatelliteUplink, 9),
                new NewPriorityObjective(StructureType.Containment, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 4),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 3),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 3),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 3),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 3),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 2),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 2),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 2),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DroneMissionsCompleted, 1),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleBarracks, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 3),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 3),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 3),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 3),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 3),
                new NewPriorityObjective(StructureType.Shelter, 5),
                new NewPriorityObjective(StructureType.Headquarters, 10),
                new NewPriorityObjective(StructureType.SituationRoom, 1),
                new NewPriorityObjective(StructureType.SituationRoom, 2),
                new NewPriorityObjective(StructureType.SituationRoom, 3),
                new NewPriorityObjective(StructureType.HydroponicFarm, 10),
                new NewPriorityObjective(StructureType.OilRig, 10),
                new NewPriorityObjective(StructureType.AlloyRefinery, 10),
                new NewPriorityObjective(StructureType.BlackMarket, 10),
                new NewPriorityObjective(StructureType.Barracks, 10),
                new NewPriorityObjective(StructureType.Wall, 10),
                new NewPriorityObjective(StructureType.Airstrip, 10),
                new NewPriorityObjective(StructureType.Engineering, 10),
                new NewPriorityObjective(StructureType.Factory, 10),
                new NewPriorityObjective(StructureType.Turret, 10),
                new NewPriorityObjective(StructureType.MedicalBay, 10),
                new NewPriorityObjective(StructureType.ResearchLab, 10),
                new NewPriorityObjective(StructureType.ShardCondenser, 9),
                new NewPriorityObjective(StructureType.CommandPost, 10),
                new NewPriorityObjective(StructureType.HeroArmory, 5),
                new NewPriorityObjective(StructureType.HeroArmory, 6),
                new NewPriorityObjective(StructureType.SupplyDepot, 10),
                new NewPriorityObjective(StructureType.GlobalNetwork, 10),
                new NewPriorityObjective(StructureType.SecurityStation, 10),
                new NewPriorityObjective(StructureType.SatelliteUplink, 10),
                new NewPriorityObjective(StructureType.Containment, 10),
                new NewPriorityObjective(StructureType.Shelter, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveBasicDefenseTier2, 1),

                new NewPriorityObjective(ObjectiveTypeKey.AllianceHelp, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAdvancedDefenseTier2, 1),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAirDefenseTier2, 1),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveExperimentalDefenseTier2, 1),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveFortifiedDefenses, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 2),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleMedicalBays, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 4),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 4),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 4),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 4),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 4),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 4),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 4),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 4),
                new NewPriorityObjective(ObjectiveTypeKey.PvpVictories, 1),
                new NewPriorityObjective(StructureType.Headquarters, 11),
                new NewPriorityObjective(StructureType.HydroponicFarm, 11),
                new NewPriorityObjective(StructureType.OilRig, 11),
                new NewPriorityObjective(StructureType.AlloyRefinery, 11),
                new NewPriorityObjective(StructureType.BlackMarket, 11),
                new NewPriorityObjective(StructureType.Barracks, 11),
                new NewPriorityObjective(StructureType.Wall, 11),
                new NewPriorityObjective(StructureType.SituationRoom, 4),
                new NewPriorityObjective(StructureType.Airstrip, 11),
                new NewPriorityObjective(StructureType.Engineering, 11),
                new NewPriorityObjective(StructureType.Factory, 11),
                new NewPriorityObjective(StructureType.Turret, 11),
                new NewPriorityObjective(StructureType.MedicalBay, 11),
                new NewPriorityObjective(StructureType.ResearchLab, 11),
                new NewPriorityObjective(StructureType.ShardCondenser, 10),
                new NewPriorityObjective(StructureType.CommandPost, 11),
                new NewPriorityObjective(StructureType.HeroArmory, 7),
                new NewPriorityObjective(StructureType.HeroArmory, 8),
                new NewPriorityObjective(StructureType.SupplyDepot, 11),
                new NewPriorityObjective(StructureType.GlobalNetwork, 11),
                new NewPriorityObjective(StructureType.SecurityStation, 11),
                new NewPriorityObjective(StructureType.SatelliteUplink, 11),
                new NewPriorityObjective(StructureType.Containment, 11),
                new NewPriorityObjective(StructureType.Shelter, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostDepotII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 5),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 5),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 5),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 5),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 5),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 3),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 3),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 3),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 3),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 3),
                new NewPriorityObjective(ObjectiveTypeKey.BuildMultipleFactory, 1),
                new NewPriorityObjective(ObjectiveTypeKey.ObjectivesCompleted, 2),
                new NewPriorityObjective(StructureType.Headquarters, 12),
                new NewPriorityObjective(StructureType.HydroponicFarm, 12),
                new NewPriorityObjective(StructureType.OilRig, 12),
                new NewPriorityObjective(StructureType.AlloyRefinery, 12),
                new NewPriorityObjective(StructureType.BlackMarket, 12),
                new NewPriorityObjective(StructureType.Barracks, 12),
                new NewPriorityObjective(StructureType.Wall, 12),
                new NewPriorityObjective(StructureType.SituationRoom, 5),
                new NewPriorityObjective(StructureType.Airstrip, 12),
                new NewPriorityObjective(StructureType.Engineering, 12),
                new NewPriorityObjective(StructureType.Factory, 12),
                new NewPriorityObjective(StructureType.Turret, 12),
                new NewPriorityObjective(StructureType.MedicalBay, 12),
                new NewPriorityObjective(StructureType.ResearchLab, 12),
                new NewPriorityObjective(StructureType.ShardCondenser, 11),
                new NewPriorityObjective(StructureType.CommandPost, 12),
                new NewPriorityObjective(StructureType.HeroArmory, 9),
                new NewPriorityObjective(StructureType.HeroArmory, 10),
                new NewPriorityObjective(StructureType.SupplyDepot, 12),
                new NewPriorityObjective(StructureType.GlobalNetwork, 12),
                new NewPriorityObjective(StructureType.SecurityStation, 12),
                new NewPriorityObjective(StructureType.SatelliteUplink, 12),
                new NewPriorityObjective(StructureType.Containment, 12),
                new NewPriorityObjective(StructureType.Shelter, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDeploymentSlotI, 1),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeHarvestOutposts, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 1),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank2, 1),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 3),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 2),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 2),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 2),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 2),
                new NewPriorityObjective(StructureType.Headquarters, 13),
                new NewPriorityObjective(StructureType.HydroponicFarm, 13),
                new NewPriorityObjective(StructureType.OilRig, 13),
                new NewPriorityObjective(StructureType.AlloyRefinery, 13),
                new NewPriorityObjective(StructureType.BlackMarket, 13),
                new NewPriorityObjective(StructureType.Barracks, 13),
                new NewPriorityObjective(StructureType.Wall, 13),
                new NewPriorityObjective(StructureType.SituationRoom, 6),
                new NewPriorityObjective(StructureType.Airstrip, 13),
                new NewPriorityObjective(StructureType.Engineering, 13),
                new NewPriorityObjective(StructureType.Factory, 13),
                new NewPriorityObjective(StructureType.Turret, 13),
                new NewPriorityObjective(StructureType.MedicalBay, 13),
                new NewPriorityObjective(StructureType.ResearchLab, 13),
                new NewPriorityObjective(StructureType.ShardCondenser, 12),
                new NewPriorityObjective(StructureType.CommandPost, 13),
                new NewPriorityObjective(StructureType.HeroArmory, 11),
                new NewPriorityObjective(StructureType.HeroArmory, 12),
                new NewPriorityObjective(StructureType.SupplyDepot, 13),
                new NewPriorityObjective(StructureType.GlobalNetwork, 13),
                new NewPriorityObjective(StructureType.SecurityStation, 13),
                new NewPriorityObjective(StructureType.SatelliteUplink, 13),
                new NewPriorityObjective(StructureType.Containment, 13),
                new NewPriorityObjective(StructureType.Shelter, 9),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 4),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 4),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 4),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 3),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 3),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 3),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 5),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeDropships, 2),
                new NewPriorityObjective(StructureType.Headquarters, 14),
                new NewPriorityObjective(StructureType.HydroponicFarm, 14),
                new NewPriorityObjective(StructureType.OilRig, 14),
                new NewPriorityObjective(StructureType.AlloyRefinery, 14),
                new NewPriorityObjective(StructureType.BlackMarket, 14),
                new NewPriorityObjective(StructureType.Barracks, 14),
                new NewPriorityObjective(StructureType.Wall, 14),
                new NewPriorityObjective(StructureType.SituationRoom, 7),
                new NewPriorityObjective(StructureType.Airstrip, 14),
                new NewPriorityObjective(StructureType.Engineering, 14),
                new NewPriorityObjective(StructureType.Factory, 14),
                new NewPriorityObjective(StructureType.Turret, 14),
                new NewPriorityObjective(StructureType.MedicalBay, 14),
                new NewPriorityObjective(StructureType.ResearchLab, 14),
                new NewPriorityObjective(StructureType.ShardCondenser, 13),
                new NewPriorityObjective(StructureType.CommandPost, 14),
                new NewPriorityObjective(StructureType.HeroArmory, 13),
                new NewPriorityObjective(StructureType.HeroArmory, 14),
                new NewPriorityObjective(StructureType.SupplyDepot, 14),
                new NewPriorityObjective(StructureType.GlobalNetwork, 14),
                new NewPriorityObjective(StructureType.SecurityStation, 14),
                new NewPriorityObjective(StructureType.SatelliteUplink, 14),
                new NewPriorityObjective(StructureType.Containment, 14),
                new NewPriorityObjective(StructureType.Shelter, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 1),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank2, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 5),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 5),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 5),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 5),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 4),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 4),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 4),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 4),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 5),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 5),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 5),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 2),
                new NewPriorityObjective(ObjectiveTypeKey.ObjectivesCompleted, 3),
                new NewPriorityObjective(ObjectiveTypeKey.PvpVictories, 2),
                new NewPriorityObjective(StructureType.Headquarters, 15),
                new NewPriorityObjective(StructureType.HydroponicFarm, 15),
                new NewPriorityObjective(StructureType.OilRig, 15),
                new NewPriorityObjective(StructureType.AlloyRefinery, 15),
                new NewPriorityObjective(StructureType.BlackMarket, 15),
                new NewPriorityObjective(StructureType.Barracks, 15),
                new NewPriorityObjective(StructureType.Wall, 15),
                new NewPriorityObjective(StructureType.SituationRoom, 8),
                new NewPriorityObjective(StructureType.Airstrip, 15),
                new NewPriorityObjective(StructureType.Engineering, 15),
                new NewPriorityObjective(StructureType.Factory, 15),
                new NewPriorityObjective(StructureType.Turret, 15),
                new NewPriorityObjective(StructureType.MedicalBay, 15),
                new NewPriorityObjective(StructureType.ResearchLab, 15),
                new NewPriorityObjective(StructureType.ShardCondenser, 14),
                new NewPriorityObjective(StructureType.CommandPost, 15),
                new NewPriorityObjective(StructureType.HeroArmory, 15),
                new NewPriorityObjective(StructureType.SupplyDepot, 15),
                new NewPriorityObjective(StructureType.GlobalNetwork, 15),
                new NewPriorityObjective(StructureType.SecurityStation, 15),
                new NewPriorityObjective(StructureType.SatelliteUplink, 15),
                new NewPriorityObjective(StructureType.Containment, 15),
                new NewPriorityObjective(StructureType.Shelter, 11),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank3, 1),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 6),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 1),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 1),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 1),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveBasicDefenseTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAdvancedDefenseTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAirDefenseTier3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveExperimentalDefenseTier3, 1),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 1),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 1),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 1),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 1),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 5),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 5),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 5),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostDepotIII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 3),

                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 2),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 4),
                new NewPriorityObjective(ObjectiveTypeKey.CaptureSectors, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DroneMissionsCompleted, 2),

                new NewPriorityObjective(StructureType.Headquarters, 16),
                new NewPriorityObjective(StructureType.HydroponicFarm, 16),
                new NewPriorityObjective(StructureType.OilRig, 16),
                new NewPriorityObjective(StructureType.AlloyRefinery, 16),
                new NewPriorityObjective(StructureType.BlackMarket, 16),
                new NewPriorityObjective(StructureType.Barracks, 16),
                new NewPriorityObjective(StructureType.Wall, 16),
                new NewPriorityObjective(StructureType.SituationRoom, 9),
                new NewPriorityObjective(StructureType.Airstrip, 16),
                new NewPriorityObjective(StructureType.Engineering, 16),
                new NewPriorityObjective(StructureType.Factory, 16),
                new NewPriorityObjective(StructureType.Turret, 16),
                new NewPriorityObjective(StructureType.MedicalBay, 16),
                new NewPriorityObjective(StructureType.ResearchLab, 16),
                new NewPriorityObjective(StructureType.ShardCondenser, 15),
                new NewPriorityObjective(StructureType.CommandPost, 16),
                new NewPriorityObjective(StructureType.HeroArmory, 16),
                new NewPriorityObjective(StructureType.SupplyDepot, 16),
                new NewPriorityObjective(StructureType.GlobalNetwork, 16),
                new NewPriorityObjective(StructureType.SecurityStation, 16),
                new NewPriorityObjective(StructureType.SatelliteUplink, 16),
                new NewPriorityObjective(StructureType.Containment, 16),
                new NewPriorityObjective(StructureType.Shelter, 12),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeStrategicOutposts, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 2),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 2),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 2),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 2),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 2),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 2),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveFortifiedDefenses, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 2),

                new NewPriorityObjective(StructureType.Headquarters, 17),
                new NewPriorityObjective(StructureType.HydroponicFarm, 17),
                new NewPriorityObjective(StructureType.OilRig, 17),
                new NewPriorityObjective(StructureType.AlloyRefinery, 17),
                new NewPriorityObjective(StructureType.BlackMarket, 17),
                new NewPriorityObjective(StructureType.Barracks, 17),
                new NewPriorityObjective(StructureType.Wall, 17),
                new NewPriorityObjective(StructureType.SituationRoom, 10),
                new NewPriorityObjective(StructureType.Airstrip, 17),
                new NewPriorityObjective(StructureType.Engineering, 17),
                new NewPriorityObjective(StructureType.Factory, 17),
                new NewPriorityObjective(StructureType.Turret, 17),
                new NewPriorityObjective(StructureType.MedicalBay, 17),
                new NewPriorityObjective(StructureType.ResearchLab, 17),
                new NewPriorityObjective(StructureType.ShardCondenser, 16),
                new NewPriorityObjective(StructureType.CommandPost, 17),
                new NewPriorityObjective(StructureType.HeroArmory, 17),
                new NewPriorityObjective(StructureType.SupplyDepot, 17),
                new NewPriorityObjective(StructureType.GlobalNetwork, 17),
                new NewPriorityObjective(StructureType.SecurityStation, 17),
                new NewPriorityObjective(StructureType.SatelliteUplink, 17),
                new NewPriorityObjective(StructureType.Containment, 17),
                new NewPriorityObjective(StructureType.Shelter, 13),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 3),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 3),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 3),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 3),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 3),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 3),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 3),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 3),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 5),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank3, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank4, 1),
                new NewPriorityObjective(ObjectiveTypeKey.AllianceHelp, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 5),

                new NewPriorityObjective(StructureType.Headquarters, 18),
                new NewPriorityObjective(StructureType.HydroponicFarm, 18),
                new NewPriorityObjective(StructureType.OilRig, 18),
                new NewPriorityObjective(StructureType.AlloyRefinery, 18),
                new NewPriorityObjective(StructureType.BlackMarket, 18),
                new NewPriorityObjective(StructureType.Barracks, 18),
                new NewPriorityObjective(StructureType.Wall, 18),
                new NewPriorityObjective(StructureType.Airstrip, 18),
                new NewPriorityObjective(StructureType.Engineering, 18),
                new NewPriorityObjective(StructureType.Factory, 18),
                new NewPriorityObjective(StructureType.Turret, 18),
                new NewPriorityObjective(StructureType.MedicalBay, 18),
                new NewPriorityObjective(StructureType.ResearchLab, 18),
                new NewPriorityObjective(StructureType.ShardCondenser, 17),
                new NewPriorityObjective(StructureType.CommandPost, 18),
                new NewPriorityObjective(StructureType.HeroArmory, 18),
                new NewPriorityObjective(StructureType.SupplyDepot, 18),
                new NewPriorityObjective(StructureType.GlobalNetwork, 18),
                new NewPriorityObjective(StructureType.SecurityStation, 18),
                new NewPriorityObjective(StructureType.SatelliteUplink, 18),
                new NewPriorityObjective(StructureType.Containment, 18),
                new NewPriorityObjective(StructureType.Shelter, 14),
                new NewPriorityObjective(StructureType.Shelter, 15),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 4),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 4),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 4),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 4),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 4),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 4),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 4),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 5),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank5, 1),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank6, 1),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeDropships, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand5, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveFortifiedDefenses, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 6),

                new NewPriorityObjective(StructureType.Headquarters, 19),
                new NewPriorityObjective(StructureType.HydroponicFarm, 19),
                new NewPriorityObjective(StructureType.OilRig, 19),
                new NewPriorityObjective(StructureType.AlloyRefinery, 19),
                new NewPriorityObjective(StructureType.BlackMarket, 19),
                new NewPriorityObjective(StructureType.Barracks, 19),
                new NewPriorityObjective(StructureType.Wall, 19),
                new NewPriorityObjective(StructureType.SituationRoom, 11),
                new NewPriorityObjective(StructureType.Airstrip, 19),
                new NewPriorityObjective(StructureType.Engineering, 19),
                new NewPriorityObjective(StructureType.Factory, 19),
                new NewPriorityObjective(StructureType.Turret, 19),
                new NewPriorityObjective(StructureType.MedicalBay, 19),
                new NewPriorityObjective(StructureType.ResearchLab, 19),
                new NewPriorityObjective(StructureType.ShardCondenser, 18),
                new NewPriorityObjective(StructureType.CommandPost, 19),
                new NewPriorityObjective(StructureType.HeroArmory, 19),
                new NewPriorityObjective(StructureType.SupplyDepot, 19),
                new NewPriorityObjective(StructureType.GlobalNetwork, 19),
                new NewPriorityObjective(StructureType.SecurityStation, 19),
                new NewPriorityObjective(StructureType.SatelliteUplink, 19),
                new NewPriorityObjective(StructureType.Containment, 19),
                new NewPriorityObjective(StructureType.Shelter, 16),
                new NewPriorityObjective(StructureType.Shelter, 17),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank4, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank5, 2),
                new NewPriorityObjective(ObjectiveTypeKey.PvpVictories, 3),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeHarvestOutposts, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank7, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 5),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 5),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 5),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 5),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 5),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 5),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 5),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDeploymentSlotII, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 6),

                new NewPriorityObjective(StructureType.Headquarters, 20),
                new NewPriorityObjective(StructureType.HydroponicFarm, 20),
                new NewPriorityObjective(StructureType.OilRig, 20),
                new NewPriorityObjective(StructureType.AlloyRefinery, 20),
                new NewPriorityObjective(StructureType.BlackMarket, 20),
                new NewPriorityObjective(StructureType.Barracks, 20),
                new NewPriorityObjective(StructureType.Wall, 20),
                new NewPriorityObjective(StructureType.SituationRoom, 12),
                new NewPriorityObjective(StructureType.Airstrip, 20),
                new NewPriorityObjective(StructureType.Engineering, 20),
                new NewPriorityObjective(StructureType.Factory, 20),
                new NewPriorityObjective(StructureType.Turret, 20),
                new NewPriorityObjective(StructureType.MedicalBay, 20),
                new NewPriorityObjective(StructureType.ResearchLab, 20),
                new NewPriorityObjective(StructureType.ShardCondenser, 19),
                new NewPriorityObjective(StructureType.ShardCondenser, 20),
                new NewPriorityObjective(StructureType.CommandPost, 20),
                new NewPriorityObjective(StructureType.HeroArmory, 20),
                new NewPriorityObjective(StructureType.SupplyDepot, 20),
                new NewPriorityObjective(StructureType.GlobalNetwork, 20),
                new NewPriorityObjective(StructureType.SecurityStation, 20),
                new NewPriorityObjective(StructureType.SatelliteUplink, 20),
                new NewPriorityObjective(StructureType.Containment, 20),
                new NewPriorityObjective(StructureType.Shelter, 18),
                new NewPriorityObjective(StructureType.Shelter, 19),
                new NewPriorityObjective(ObjectiveTypeKey.CaptureSectors, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank6, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank7, 2),
                new NewPriorityObjective(ObjectiveTypeKey.GatherFromWorldLocations, 6),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank8, 1),
                new NewPriorityObjective(ObjectiveTypeKey.ObjectivesCompleted, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveFortifiedDefenses, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 3),

                new NewPriorityObjective(StructureType.Headquarters, 21),
                new NewPriorityObjective(StructureType.HydroponicFarm, 21),
                new NewPriorityObjective(StructureType.OilRig, 21),
                new NewPriorityObjective(StructureType.AlloyRefinery, 21),
                new NewPriorityObjective(StructureType.BlackMarket, 21),
                new NewPriorityObjective(StructureType.Barracks, 21),
                new NewPriorityObjective(StructureType.Wall, 21),
                new NewPriorityObjective(StructureType.SituationRoom, 13),
                new NewPriorityObjective(StructureType.Airstrip, 21),
                new NewPriorityObjective(StructureType.Engineering, 21),
                new NewPriorityObjective(StructureType.Factory, 21),
                new NewPriorityObjective(StructureType.Turret, 21),
                new NewPriorityObjective(StructureType.MedicalBay, 21),
                new NewPriorityObjective(StructureType.ResearchLab, 21),
                new NewPriorityObjective(StructureType.ShardCondenser, 21),
                new NewPriorityObjective(StructureType.CommandPost, 21),
                new NewPriorityObjective(StructureType.HeroArmory, 21),
                new NewPriorityObjective(StructureType.SupplyDepot, 21),
                new NewPriorityObjective(StructureType.GlobalNetwork, 21),
                new NewPriorityObjective(StructureType.SecurityStation, 21),
                new NewPriorityObjective(StructureType.SatelliteUplink, 21),
                new NewPriorityObjective(StructureType.Containment, 21),
                new NewPriorityObjective(StructureType.Shelter, 20),
                new NewPriorityObjective(StructureType.Shelter, 21),

                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank8, 2),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 6),
                new NewPriorityObjective(ObjectiveTypeKey.UpgradeStrategicOutposts, 2),
                new NewPriorityObjective(ObjectiveTypeKey.DroneMissionsCompleted, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank9, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveTurretTechnology, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveBasicDefenseTier4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAdvancedDefenseTier4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveAirDefenseTier4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveExperimentalDefenseTier4, 1),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 1),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 1),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 1),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 1),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 2),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 2),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 2),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstruction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearch, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTroopLoad, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsGatheringSpeed, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsTechProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlloyProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFoodProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOilProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneCommand6, 1),
                new NewPriorityObjective(StructureType.Headquarters, 22),
                new NewPriorityObjective(StructureType.ShardCondenser, 22),
                new NewPriorityObjective(StructureType.HydroponicFarm, 22),
                new NewPriorityObjective(StructureType.OilRig, 22),
                new NewPriorityObjective(StructureType.AlloyRefinery, 22),
                new NewPriorityObjective(StructureType.BlackMarket, 22),
                new NewPriorityObjective(StructureType.Barracks, 22),
                new NewPriorityObjective(StructureType.Wall, 22),
                new NewPriorityObjective(StructureType.SituationRoom, 14),
                new NewPriorityObjective(StructureType.Airstrip, 22),
                new NewPriorityObjective(StructureType.Engineering, 22),
                new NewPriorityObjective(StructureType.Factory, 22),
                new NewPriorityObjective(StructureType.Turret, 22),
                new NewPriorityObjective(StructureType.MedicalBay, 22),
                new NewPriorityObjective(StructureType.ResearchLab, 22),
                new NewPriorityObjective(StructureType.CommandPost, 22),
                new NewPriorityObjective(StructureType.HeroArmory, 22),
                new NewPriorityObjective(StructureType.SituationRoom, 15),
                new NewPriorityObjective(StructureType.SupplyDepot, 22),
                new NewPriorityObjective(StructureType.GlobalNetwork, 22),
                new NewPriorityObjective(StructureType.SecurityStation, 22),
                new NewPriorityObjective(StructureType.SatelliteUplink, 22),
                new NewPriorityObjective(StructureType.Containment, 22),
                new NewPriorityObjective(StructureType.Shelter, 22),
                new NewPriorityObjective(StructureType.SituationRoom, 16),
                new NewPriorityObjective(StructureType.SituationRoom, 17),
                new NewPriorityObjective(StructureType.SituationRoom, 18),
                new NewPriorityObjective(StructureType.SituationRoom, 19),
                new NewPriorityObjective(StructureType.SituationRoom, 20),
                new NewPriorityObjective(StructureType.SituationRoom, 21),
                new NewPriorityObjective(StructureType.SituationRoom, 22),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank9, 2),
                new NewPriorityObjective(ObjectiveTypeHero.LevelUp, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryTier4, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryTier4, 1),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleTier4, 1),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleTier4, 1),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 2),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 2),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 2),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 2),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 3),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 3),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 3),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDeploymentSlotIII, 1),
                new NewPriorityObjective(UnitTypes.LightInfantry, 1, 6),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 1, 6),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 1, 6),
                new NewPriorityObjective(UnitTypes.AirVehicle, 1, 6),
                new NewPriorityObjective(UnitTypes.BasicDefense, 0, 6),
                new NewPriorityObjective(UnitTypes.BasicDefense, 1, 6),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 1, 6),
                new NewPriorityObjective(UnitTypes.AirDefense, 1, 6),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 1, 6),
                new NewPriorityObjective(UnitTypes.LightInfantry, 2, 6),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 2, 6),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 2, 6),
                new NewPriorityObjective(UnitTypes.AirVehicle, 2, 6),
                new NewPriorityObjective(UnitTypes.BasicDefense, 2, 6),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 2, 6),
                new NewPriorityObjective(UnitTypes.AirDefense, 2, 6),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 2, 6),
                new NewPriorityObjective(UnitTypes.LightInfantry, 3, 6),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 3, 6),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 3, 6),
                new NewPriorityObjective(UnitTypes.AirVehicle, 3, 6),
                new NewPriorityObjective(UnitTypes.BasicDefense, 3, 6),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 3, 6),
                new NewPriorityObjective(UnitTypes.AirDefense, 3, 6),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 3, 6),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank1, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank2, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank3, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank4, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank5, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank6, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank7, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank8, 3),
                new NewPriorityObjective(ObjectiveTypeKey.DefeatedLocationsRank9, 3),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 4),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 5),
                new NewPriorityObjective(UnitTypes.BasicDefense, 4, 6),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 4),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 5),
                new NewPriorityObjective(UnitTypes.AdvancedDefense, 4, 6),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 4),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 5),
                new NewPriorityObjective(UnitTypes.AirDefense, 4, 6),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 4),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 5),
                new NewPriorityObjective(UnitTypes.ExperimentalDefense, 4, 6),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 3),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 4),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 5),
                new NewPriorityObjective(UnitTypes.LightInfantry, 4, 6),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 3),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 4),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 5),
                new NewPriorityObjective(UnitTypes.HeavyInfantry, 4, 6),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 3),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 4),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 5),
                new NewPriorityObjective(UnitTypes.GroundVehicle, 4, 6),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 3),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 4),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 5),
                new NewPriorityObjective(UnitTypes.AirVehicle, 4, 6),

                new NewPriorityObjective(StructureType.Headquarters, 23),
                new NewPriorityObjective(StructureType.OilRig, 23),
                new NewPriorityObjective(StructureType.HydroponicFarm, 23),
                new NewPriorityObjective(StructureType.AlloyRefinery, 23),
                new NewPriorityObjective(StructureType.BlackMarket, 23),
                new NewPriorityObjective(StructureType.SupplyDepot, 23),
                new NewPriorityObjective(StructureType.GlobalNetwork, 23),
                new NewPriorityObjective(StructureType.SecurityStation, 23),
                new NewPriorityObjective(StructureType.Wall, 23),
                new NewPriorityObjective(StructureType.Airstrip, 23),
                new NewPriorityObjective(StructureType.Engineering, 23),
                new NewPriorityObjective(StructureType.Turret, 23),
                new NewPriorityObjective(StructureType.Shelter, 23),
                new NewPriorityObjective(StructureType.Headquarters, 24),
                new NewPriorityObjective(StructureType.OilRig, 24),
                new NewPriorityObjective(StructureType.HydroponicFarm, 24),
                new NewPriorityObjective(StructureType.AlloyRefinery, 24),
                new NewPriorityObjective(StructureType.BlackMarket, 24),
                new NewPriorityObjective(StructureType.SupplyDepot, 24),
                new NewPriorityObjective(StructureType.GlobalNetwork, 24),
                new NewPriorityObjective(StructureType.SecurityStation, 24),
                new NewPriorityObjective(StructureType.Wall, 24),
                new NewPriorityObjective(StructureType.Airstrip, 24),
                new NewPriorityObjective(StructureType.Engineering, 24),
                new NewPriorityObjective(StructureType.Turret, 24),
                new NewPriorityObjective(StructureType.Shelter, 24),
                new NewPriorityObjective(StructureType.Headquarters, 25),
                new NewPriorityObjective(StructureType.OilRig, 25),
                new NewPriorityObjective(StructureType.HydroponicFarm, 25),
                new NewPriorityObjective(StructureType.AlloyRefinery, 25),
                new NewPriorityObjective(StructureType.BlackMarket, 25),
                new NewPriorityObjective(StructureType.SupplyDepot, 25),
                new NewPriorityObjective(StructureType.GlobalNetwork, 25),
                new NewPriorityObjective(StructureType.SecurityStation, 25),
                new NewPriorityObjective(StructureType.Wall, 25),
                new NewPriorityObjective(StructureType.Airstrip, 25),
                new NewPriorityObjective(StructureType.Engineering, 25),
                new NewPriorityObjective(StructureType.Turret, 25),
                new NewPriorityObjective(StructureType.Shelter, 25),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveScouting, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveGroundVehicleDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveAirVehicleDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFieldRepairs, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveRedundantSystems, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveReactiveArmor, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyInfantryDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveLightInfantryDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeavyArmor, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveFirstAid, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveDeploymentTactics, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OffensiveHeroTroopDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefensiveStrategist, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveReinforcedFortifications, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DefensiveDefenseSalvagingIV, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialBarrackEfficiencyIV, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialFactoryEfficiencyIV, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDefenseEfficiencyIV, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSpeedII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeI, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialDeploymentSizeII, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeTaxReduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTradeCapacityIncrease, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialResourceGeneration, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialTroopTrainingCapacity, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialProductionCapacity, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecialReinforcementCapacity, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResearchKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsResourceKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveCoordination, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsDefensiveProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsConstructionKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsInfantryKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsFactoryKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostKnowledge, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOutpostProduction, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsHeroFacilityDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsMedicalEfficiency, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsAlienExtractions, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.OperationsOffensiveCoordination, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell1, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneShardDetector, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners1, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK1, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport1, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK2, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners2, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport2, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDronePowerCell2, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneAdvancedDroneCapabilities, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneScanners3, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneSupport3, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneDroneWeaponsMK3, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.DroneExperimentalDroneCapabilities, 10),
                new NewPriorityObjective(ObjectiveTypeKey.DroneMissionsCompleted, 4),
                new NewPriorityObjective(ObjectiveTypeKey.PvpVictories, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedMechHealth, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedPrototypeHealth, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienAttack, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienDefense, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.SpecializedAlienHealth, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyAllianceHelp, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallyCapacity, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyRallySpeed, 10),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 1),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 2),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 3),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 4),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 5),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 6),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 7),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 8),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 9),
                new NewPriorityObjective(ObjectiveTypeResearch.EfficiencyScanRange, 10),
            };
        }
    }
}
