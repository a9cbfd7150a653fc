/*
 * Works out which help action a mission objective offers and carries it out, and reschedules
 * mission-complete push notifications. CanShowHelpButton and GetShowMeButtonState decide whether a
 * button appears and whether it reads ShowMe, SpeedUp or FreeComplete. The matching click
 * handlers, MissionHelpOnClick and MissionFreeCompleteOnClick, then act on the same objective.
 * Most helpers walk the requirements of one objective level against the current home and act on
 * the first or every unmet one. Research navigation opens a panel, then clicks the right button
 * from a coroutine once that button exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UTNotifications;
using Object = UnityEngine.Object;

public class MissionUtils
{
  public enum ShowMeButtonType
  {
    ShowMe,
    SpeedUp,
    FreeComplete,
    Disabled
  }

  /// <summary>
  /// Hero objectives need a current hero, and Troops objectives need their producing buildings. Key
  /// objectives pass only for the region-map visit, alliance joining or a "structure" requirement.
  /// Any other objective type, Defenses included, passes.
  /// </summary>
  public static bool CanShowHelpButton(Objective objective, int level)
  {
    var type = EnumUtils.GetObjectiveType(objective.Category.Subtype);
    if (Player.GetCurrentHero() == null && type == ObjectiveType.Hero)
    {
      return false;
    }

    if (type == ObjectiveType.Troops && !CanShowTroopsHelpButton(objective, level))
    {
      return false;
    }

    if (type == ObjectiveType.Key)
    {
      if (objective.Subtype == EnumUtils.GetObjectiveKeySubtype(ObjectiveTypeKey.VisitRegionMap))
      {
        return true;
      }

      if (objective.Subtype == EnumUtils.GetObjectiveKeySubtype(ObjectiveTypeKey.JoinAnAlliance))
      {
        return true;
      }

      if (IsMultipleStructureObjective(objective, level))
      {
        return true;
      }

      return false;
    }

    return true;
  }

  /// <summary>
  /// Returns false as soon as an unmet requirement's unit needs a building the home lacks.
  /// Requirements whose unit has no mold are skipped, so an objective made only of those passes.
  /// </summary>
  static bool CanShowTroopsHelpButton(Objective objective, int level)
  {
    var objectiveRequirements = objective.GetLevelAt(level).requirements;
    var home = Player.GetCurrentHome();
    foreach (var objectiveRequirement in objectiveRequirements)
    {
      if (!objectiveRequirement.CheckRequirementMet(home))
      {
        var unitSubtype = EnumUtils.GetUnitSubtypeFromUnitCounterSubtype(objectiveRequirement.TargetSubtype);
        var unitMold = MoldManager.Get().GetMold<UnitMold>(unitSubtype);
        if (unitMold == null)
        {
          continue;
        }

        var unitDef = (Unit)unitMold;
        var requiredBuilding = EnumUtils.GetStructureTypeFromUnit(unitDef.UnitType);
        var buildingRequirement = home.GetStructureByBuildingType(requiredBuilding);
        if (buildingRequirement == null)
        {
          return false;
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Troops and Defenses cannot be finished instantly and leave early. For Research or Structure,
  /// the boost target is the item in progress only when its subtype matches targetSubtype. For any
  /// other case the target stays null, and InstantFinishTask still receives it.
  /// </summary>
  public static void MissionFreeCompleteOnClick(ObjectiveType objectiveType, string targetSubtype)
  {
    IBoost selectedBoostTarget = null;
    switch (objectiveType)
    {
      case ObjectiveType.Troops:
      case ObjectiveType.Defenses:
        LogUtils.LogWarning("Trying to instant complete troops :(");
        return;

      case ObjectiveType.Research:
        var research = ResearchUtils.GetCurrentResearch();
        selectedBoostTarget = research != null && research.Subtype.Equals(targetSubtype) ? research : null;
        break;
      case ObjectiveType.Structure:
        var structure = StructureUtils.GetCurrentlyUpgradingBuilding();
        selectedBoostTarget = structure != null && structure.Subtype.Equals(targetSubtype) ? structure : null;
        break;
    }

    var instantFinishTask = new InstantFinishTask(selectedBoostTarget);
    var finished = instantFinishTask.Execute();
    if (finished)
    {
      return;
    }
  }

  /// <summary>
  /// Objective types without a case do nothing.
  /// </summary>
  public static void MissionHelpOnClick(Objective objective, int level)
  {
    switch (EnumUtils.GetObjectiveType(objective.Category.Subtype))
    {
      case ObjectiveType.Troops:
      case ObjectiveType.Defenses:
        GoToTroops(objective, level);
        break;
      case ObjectiveType.Hero:
        GoToHero();
        break;
      case ObjectiveType.Research:
        GoToResearch(objective, level);
        break;
      case ObjectiveType.Structure:
        GoToStructure(objective, level);
        break;
      case ObjectiveType.Key:
        GoToKey(objective, level);
        break;
    }
  }

  /// <summary>
  /// The loop has no break, so navigation runs once for every unmet requirement that has a
  /// structure mold.
  /// </summary>
  static void GoToStructure(Objective objective, int level)
  {
    var objectiveRequirements = objective.GetLevelAt(level).requirements;
    var home = Player.GetCurrentHome();
    foreach (var objectiveRequirement in objectiveRequirements)
    {
      if (!objectiveRequirement.CheckRequirementMet(home))
      {
        var castedMold = MoldManager.Get().GetMold<StructureMold>(objectiveRequirement.TargetSubtype);
        if (castedMold == null)
        {
          continue;
        }

        var structureType = EnumUtils.GetStructureType(objectiveRequirement.TargetSubtype);
        CityUtils.GoToHighestLevelStructure(home, structureType);
      }
    }
  }

  /// <summary>
  /// Handles only the first unmet requirement with a unit mold; every branch after the mold check
  /// returns or breaks. Requirements are matched by unit subtype, mapped from the requirement's
  /// counter subtype.
  /// </summary>
  static void GoToTroops(Objective objective, int level)
  {
    var controller = UIController.GetUIController();
    var troopPage = controller.mainHudPanel.productionPanel.troopBuildingPanel;
    var objectiveRequirements = objective.GetLevelAt(level).requirements;
    var home = Player.GetCurrentHome();
    foreach (var objectiveRequirement in objectiveRequirements)
    {
      if (!objectiveRequirement.CheckRequirementMet(home))
      {
        var unitSubtype = EnumUtils.GetUnitSubtypeFromUnitCounterSubtype(objectiveRequirement.TargetSubtype);
        var unitMold = MoldManager.Get().GetMold<UnitMold>(unitSubtype);
        if (unitMold == null)
        {
          continue;
        }

        var unitDef = (Unit)unitMold;
        var infantryQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Infantry));
        var vehicleQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Vehicle));
        var defenseQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Defense));
        // A unit already queued gets the speed-up panel instead of the build page. Queues are
        // checked infantry, then vehicle, then defense, and the first match wins.
        if (infantryQueue.ContainsUnit(unitSubtype))
        {
          controller.speedUpPanel.Init(infantryQueue);
          ActivityManager.Show(controller.speedUpPanel, true);
          return;
        }

        if (vehicleQueue.ContainsUnit(unitSubtype))
        {
          controller.speedUpPanel.Init(vehicleQueue);
          ActivityManager.Show(controller.speedUpPanel, true);
          return;
        }

        if (defenseQueue.ContainsUnit(unitSubtype))
        {
          controller.speedUpPanel.Init(defenseQueue);
          ActivityManager.Show(controller.speedUpPanel, true);
          return;
        }

        var requiredBuilding = EnumUtils.GetStructureTypeFromUnit(unitDef.UnitType);
        var buildingRequirement = home.GetStructureByBuildingType(requiredBuilding);
        // The unit's producing building must exist to fill the troop page, so without it the click
        // only logs.
        if (buildingRequirement == null)
        {
          LogUtils.LogWarning("Unit objective shouldn't be available before the building objective is complete!");
          return;
        }

        troopPage.PopulatePanel(buildingRequirement, unitDef);
        ActivityManager.Show(troopPage, false);

        break;
      }
    }
  }

  static void GoToHero()
  {
    var controller = UIController.GetUIController();
    ActivityManager.Show(controller.mainHudPanel.heroPanel, false);
  }

  static void GoToKey(Objective objective, int level)
  {
    // Any open activity is closed before the world-map tutorial starts.
    if (objective.Subtype == EnumUtils.GetObjectiveKeySubtype(ObjectiveTypeKey.VisitRegionMap))
    {
      if (ActivityManager.HasActivity())
      {
        ActivityManager.Close(false);
      }

      new Tutorial10WorldMap().Activate();
    }
    else if (objective.Subtype == EnumUtils.GetObjectiveKeySubtype(ObjectiveTypeKey.JoinAnAlliance))
    {
      var controller = UIController.GetUIController();
      controller.allianceRecommendPanel.OnAllianceButtonClick();
    }
    else if (IsMultipleStructureObjective(objective, level))
    {
      // IsMultipleStructureObjective has just matched a "structure" requirement, so this lookup
      // finds the same first match and is not null here.
      var requirement = GetMultipleStructureRequirement(objective, level);
      var targetStructureSubtype = requirement.TargetSubtype;
      var structureType = EnumUtils.GetStructureType(targetStructureSubtype);
      CityUtils.SelectEmptySlot(structureType);
    }
  }

  /// <summary>
  /// Returns the first requirement whose Subtype is "structure". It returns null when the level has
  /// no requirements list or none match.
  /// </summary>
  static Requirement GetMultipleStructureRequirement(Objective objective, int level)
  {
    var requirements = objective.GetLevelAt(level).requirements;
    if (requirements == null)
    {
      return null;
    }

    foreach (var requirement in requirements)
    {
      if (requirement.Subtype.Equals("structure"))
      {
        return requirement;
      }
    }

    return null;
  }


  /// <summary>
  /// Uses the same "structure" test as GetMultipleStructureRequirement but returns only whether a
  /// match exists.
  /// </summary>
  static bool IsMultipleStructureObjective(Objective objective, int level)
  {
    var requirements = objective.GetLevelAt(level).requirements;
    foreach (var requirement in requirements)
    {
      if (requirement.Subtype.Equals("structure"))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Unlike GoToTroops, this loop never breaks after a match, so every unmet requirement with a
  /// research mold reaches the speed-up check or the category switch.
  /// </summary>
  static void GoToResearch(Objective objective, int level)
  {
    var objectiveRequirements = objective.GetLevelAt(level).requirements;
    var home = Player.GetCurrentHome();
    foreach (var objectiveRequirement in objectiveRequirements)
    {
      if (!objectiveRequirement.CheckRequirementMet(home))
      {
        var castedMold = MoldManager.Get().GetMold<ResearchMold>(objectiveRequirement.TargetSubtype);
        if (castedMold == null)
        {
          continue;
        }

        var type = EnumUtils.GetResearchCategoryType(castedMold.category.subtype);
        var controller = UIController.GetUIController();
        if (controller == null)
        {
          LogUtils.LogWarning("No UI Controller present!");
          return;
        }

        var research = ResearchUtils.GetCurrentResearch();
        // A speed-up is offered only when the in-progress research is the required one and is
        // still upgrading. Otherwise the panel for the mold's category opens, and an unknown
        // category opens nothing.
        if (research != null && research.IsUpgrading() && research.Subtype.Equals(castedMold.subtype))
        {
          controller.speedUpPanel.Init(research);
          ActivityManager.Show(controller.speedUpPanel, true);
          return;
        }

        switch (type)
        {
          case ResearchCategoryType.Defensive:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.defensivePanel);
            break;
          case ResearchCategoryType.Drone:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.dronePanel);
            break;
          case ResearchCategoryType.Offensive:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.offensivePanel);
            break;
          case ResearchCategoryType.Operations:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.operationsPanel);
            break;
          case ResearchCategoryType.Special:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.specialPanel);
            break;
          case ResearchCategoryType.Specialized:
            ShowResearch(castedMold.subtype, controller.researchOverviewPanel.specializedPanel);
            break;
          default:
            break;
        }
      }
    }
  }

  /// <summary>
  /// The panel is shown before the coroutine starts, and the coroutine runs on that panel, so the
  /// button click happens after the panel is active.
  /// </summary>
  static void ShowResearch(string researchSubtype, ResearchPanel researchPanel)
  {
    ActivityManager.Show(researchPanel, false);
    researchPanel.StartCoroutine(ForceButtonClick(researchSubtype, researchPanel));
  }

  /// <summary>
  /// Only the first requirement of the level is read, so Structure, Research, Troops and Defenses
  /// objectives need a non-empty list. Other types always show ShowMe.
  /// </summary>
  public static ShowMeButtonType GetShowMeButtonState(ObjectiveType objectiveType, int objectiveLevel,
    List<Requirement> objectiveLevelRequirements)
  {
    switch (objectiveType)
    {
      case ObjectiveType.Structure:
        return GetStructureShowMeButtonState(objectiveLevelRequirements[0].TargetSubtype, objectiveLevel);
      case ObjectiveType.Research:
        return GetResearchShowMeButtonState(objectiveLevelRequirements[0].TargetSubtype, objectiveLevel);
      case ObjectiveType.Troops:
      case ObjectiveType.Defenses:
        return GetUnitShowMeButtonState(objectiveLevelRequirements[0].TargetSubtype);
      default:
        return ShowMeButtonType.ShowMe;
    }
  }

  /// <summary>
  /// Units never get FreeComplete: a unit found in any of the three production queues gives
  /// SpeedUp, and anything else gives ShowMe.
  /// </summary>
  static ShowMeButtonType GetUnitShowMeButtonState(string counterSubtype)
  {
    // Is unit being produced?
    var home = Player.GetCurrentHome();
    var infantryQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Infantry));
    var vehicleQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Vehicle));
    var defenseQueue = home.GetProductionQueue(EnumUtils.GetProductionQueueSubtype(ProductionQueueType.Defense));
    var unitSubtype = EnumUtils.GetUnitStringFromProductionCounter(counterSubtype);
    if (infantryQueue.ContainsUnit(unitSubtype) || vehicleQueue.ContainsUnit(unitSubtype)
                                                || defenseQueue.ContainsUnit(unitSubtype))
    {
      return ShowMeButtonType.SpeedUp;
    }

    return ShowMeButtonType.ShowMe;
  }

  static ShowMeButtonType GetStructureShowMeButtonState(string structureSubtype, int level)
  {
    var buildingUpgrading = StructureUtils.GetCurrentlyUpgradingBuilding();
    // The upgrade in progress counts only if it is to the objective's level. For example, a level
    // 4 building upgrading satisfies a level 5 objective.
    if (buildingUpgrading != null && buildingUpgrading.Subtype.Equals(structureSubtype) &&
        (buildingUpgrading.Level + 1) == level)
    {
      var vipInstantCompleteTime =
        Player.GetCurrentPlayer().GetCurrentVipLevel().InstantFinishSeconds + Player.GetCurrentPlayer()
          .VipCompleteBase;
      var timeRemaining = StructureUtils.GetCurrentlyUpgradingBuilding().GetUpgradeTimeRemaining();
      // The free threshold is the VIP level's InstantFinishSeconds plus VipCompleteBase. With 300
      // and 60 it is 360: 200 remaining gives FreeComplete, while 360 gives SpeedUp because the
      // test is strict.
      return timeRemaining < vipInstantCompleteTime ? ShowMeButtonType.FreeComplete : ShowMeButtonType.SpeedUp;
    }

    return ShowMeButtonType.ShowMe;
  }

  static ShowMeButtonType GetResearchShowMeButtonState(string researchSubtype, int level)
  {
    var researchUpgrading = ResearchUtils.GetCurrentResearch();
    // Uses the same rule as structures: the research in progress must match the subtype and be one
    // level below the objective.
    if (researchUpgrading != null && researchUpgrading.Subtype.Equals(researchSubtype) &&
        (researchUpgrading.Level + 1) == level)
    {
      var vipInstantCompleteTime =
        Player.GetCurrentPlayer().GetCurrentVipLevel().InstantFinishSeconds + Player.GetCurrentPlayer()
          .VipCompleteBase;
      var timeRemaining = ResearchUtils.GetCurrentResearch().GetUpgradeTimeRemaining();
      return timeRemaining < vipInstantCompleteTime ? ShowMeButtonType.FreeComplete : ShowMeButtonType.SpeedUp;
    }

    return ShowMeButtonType.ShowMe;
  }

  /// <summary>
  /// Waits one end of frame, then polls once per frame until the panel returns a button for the
  /// research type, and clicks it. If the panel becomes null, which for a Unity object includes
  /// being destroyed, the loop stops without clicking.
  /// </summary>
  static IEnumerator ForceButtonClick(string researchSubtype, ResearchPanel researchPanel)
  {
    yield return UnityUtils.WaitEndOfFrame;
    var loop = true;
    while (loop)
    {
      if (researchPanel != null)
      {
        var researchButton = researchPanel.GetButton(EnumUtils.GetResearchType(researchSubtype));
        if (researchButton != null)
        {
          researchPanel.OnButtonClick(EnumUtils.GetResearchType(researchSubtype), researchButton);
          loop = false;
        }
        else
        {
          yield return null;
        }
      }
      else
      {
        loop = false;
      }
    }
  }

  /// <summary>
  /// Runs only when push is enabled and the mission-complete preference is set. It cancels the
  /// notification under this category's id and schedules a new one from the mission's current
  /// completion time.
  /// </summary>
  public static void OnMissionBoost(Mission mission)
  {
    var device = Player.GetCurrentPlayer().GetActiveDevice();
    if (device.PushEnabled && device.IsPushPreferenceSet(PushPreferenceType.MissionComplete))
    {
      var type = EnumUtils.GetMissionCategoryType(mission.Category.Subtype);
      var notificationType = GetNotificationTypeInt(type);
      Manager.Instance.CancelNotification(notificationType);
      ScheduleMissionLocalNotification(mission, type, notificationType);
    }
  }

  /// <summary>
  /// Alliance missions use id 2, and every other category shares id 1. Rescheduling one
  /// non-alliance mission therefore cancels any other pending under id 1.
  /// </summary>
  public static int GetNotificationTypeInt(MissionCategoryType type)
  {
    return type == MissionCategoryType.Alliance ? 2 : 1;
  }

  public static void ScheduleMissionLocalNotification(Mission mission, MissionCategoryType type, int notificationType)
  {
    // Delay is completion time minus server time, in seconds, truncated to int when scheduling.
    // For example, completion 1000 and server time 940 give a 60-second delay.
    var secondsUntilMissionCompletes = mission.GetTimer().GetCompletionTime() - TimerManager.GetServerTimeSeconds();
    var title = type == MissionCategoryType.Alliance
      ? LanguageContext.GetScriptLanguageEntry("alliance_mission_push_title")
      : LanguageContext.GetScriptLanguageEntry("daily_mission_push_title");
    var content = type == MissionCategoryType.Alliance
      ? LanguageContext.GetScriptLanguageEntry("alliance_mission_push_message")
      : LanguageContext.GetScriptLanguageEntry("daily_mission_push_message");
    Manager.Instance.ScheduleNotification((int)secondsUntilMissionCompletes, title, content, notificationType, null,
      LocalNotificationManager.DarkzoneProfile);
  }
}
