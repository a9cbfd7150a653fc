/*
 * Drives a HUD banner that recommends the player's next incomplete structure or research
 * objective, along with a button whose role changes as the objective progresses. Start subscribes
 * to the player event stream and picks how long the banner stays hidden, based on how many
 * objectives the player has collected. FindRecommendedObjective picks the objective and
 * SetCurrentObjective writes the label. The production, research, structure and boost handlers
 * call HandleProgressButtons, which turns the button into show-me, speed-up or free-complete.
 * Subclasses such as RecommendedMissionLabel share the stored button state and the repeat-showing
 * flag through protected accessors, so a speed-up or free banner appears once and then again only
 * after the button state changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

/// <summary>
/// Start is private, so subclasses hook in through OnStart, which runs before the click listener
/// and the player event subscriptions are added.
/// </summary>
public abstract class RecommendedMissionBase : MonoBehaviour
{
    /// <summary>
    /// SetCurrentObjective formats the objective's own label into this entry's {0}.
    /// </summary>
    [Translate("Recommended: {0}")]
    public const string labelTag = "hud_recommended_mission_label";

    public Animator animator;
    public Text recommendedMissionLabel;
    public Button showMeButton;
    public Image showMeIcon;
    public Text showMeLabel;

    /// <summary>
    /// Seconds the banner stays visible after sliding out; the label subclass schedules SlideIn
    /// with this delay.
    /// </summary>
    public float showRecommendedMissionDuration = 10f;
    /// <summary>
    /// Delay in seconds before the first SlideOut, which the label subclass schedules from OnStart.
    /// </summary>
    public float initialBannerTime = 5f;

    /// <summary>
    /// Last state applied to the button. HandleProgressButtons compares against it so the setup
    /// reruns only when the computed state differs.
    /// </summary>
    private MissionUtils.ShowMeButtonType buttonType;
    /// <summary>
    /// Gate for showing the banner again. It is cleared after a speed-up or free banner is shown,
    /// and set back to true when an objective completes, a new one is chosen or the button state
    /// changes.
    /// </summary>
    private bool allowRepeatedShowing = true;

    /// <summary>
    /// Seconds the banner waits hidden before sliding out again. Start sets it from the player's
    /// collected-objective count.
    /// </summary>
    protected float bannerTime;
    protected NewPriorityObjective currentObjective;
    /// <summary>
    /// Position in the priority objective array where FindRecommendedObjective resumes its scan, so
    /// entries before it are not revisited.
    /// </summary>
    protected int currentObjectiveIndex;

    //lifecycle
    private void Start()
    {
        // The subclass hook runs first, so its setup happens before the click listener and the
        // player event subscriptions.
        OnStart();
        showMeButton.onClick.AddListener(HelpOnClick);

        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.ObjectiveEvent += OnObjectiveEvent;
            playerEvents.BoostEvent += OnBoostEvent;
            playerEvents.StructureEvent += OnStructureEvent;
            playerEvents.ResearchEvent += OnResearchEvent;
            playerEvents.UnitProductionEvent += OnUnitProductionEvent;
        }

        // Tiers: fewer than 20 collected objectives gives 30 s, 20 to 99 gives 120 s, and 100 or
        // more gives 240 s. For example, 57 collected falls in the middle tier and gives 120 s.
        long objectivesCollected = Player.GetCurrentPlayer().GetCounterQuantity("objectives_collected");
        if (objectivesCollected < 20)
        {
            bannerTime = 30f;
        }
        else if (objectivesCollected < 100)
        {
            bannerTime = 120f;
        }
        else
        {
            bannerTime = 240f;
        }
    }

    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Handler for the scene init event. It removes itself first, so it runs once per subscription,
    /// then picks the recommended objective.
    /// </summary>
    protected void SceneInit(object sender, EventArgs e)
    {
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null)
        {
            gameSession.SceneInitEvent -= SceneInit;
        }
        FindRecommendedObjective();
    }

    //utility
    protected virtual void HandleObjectiveEvent()
    {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, showMeButton);
        showMeIcon.color = TextUtils.inactiveColor;
        buttonType = MissionUtils.ShowMeButtonType.Disabled;
        SetAllowRepeatedShowing(true);
    }

    //events
    private void OnObjectiveEvent(object sender, EventArgs e)
    {
        // The cast assumes the objective event stream carries ObjectiveEventArgs; any other type
        // throws InvalidCastException.
        ObjectiveEventArgs objectiveEventArgs = (ObjectiveEventArgs)e;
        if (currentObjective == null)
        {
            return;
        }
        // Matching is by subtype only, so any completed objective with the same subtype as the
        // current one triggers the handler.
        bool isObjectiveComplete = objectiveEventArgs.Objective.Subtype.Equals(currentObjective.objectiveSubtype);
        if (objectiveEventArgs.EventType == ObjectiveEventArgs.ObjectiveEventType.Complete && isObjectiveComplete) //listen complete events, not gather events
        {
            HandleObjectiveEvent();
        }
    }

    private void OnUnitProductionEvent(object sender, EventArgs e)
    {
        ProductionQueueEventArgs productionQueueEventArgs = (ProductionQueueEventArgs)e;
        // Only the start of production counts, and only for a defenses or troops objective; then
        // the button state is recomputed.
        if (productionQueueEventArgs.eventType != ProductionEventType.Started)
        {
            return;
        }

        if (currentObjective == null)
        {
            return;
        }
        bool isCorrectUnitProductionEvent = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype)
            == ObjectiveType.Defenses || EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype) == ObjectiveType.Troops;
        if (isCorrectUnitProductionEvent)
        {
            HandleProgressButtons();
        }
    }

    private void OnResearchEvent(object sender, EventArgs e)
    {
        ResearchEventArgs researchEventArgs = (ResearchEventArgs)e;
        // Only a research start re-evaluates the button, and only for a research objective.
        if (researchEventArgs.EventType != ResearchEventType.ResearchStarted)
        {
            return;
        }
        if (currentObjective == null)
        {
            return;
        }
        bool isResearchEvent = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype) == ObjectiveType.Research;
        if (isResearchEvent)
        {
            HandleProgressButtons();
        }
    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        var structureEventArgs = (StructureEventArgs)e;

        // Both new construction and upgrades count, but only for a structure objective.
        if (structureEventArgs.EventType != StructureEventType.StructureConstructionStarted && structureEventArgs.EventType != StructureEventType.StructureUpgradeStarted)
        {
            return;
        }

        if (currentObjective == null)
        {
            return;
        }
        bool isStructureEvent = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype) == ObjectiveType.Structure;
        if (isStructureEvent)
        {
            HandleProgressButtons();
        }
    }

    /// <summary>
    /// Boost events are not filtered by event kind; any boost whose type fits the current
    /// objective's type re-evaluates the button.
    /// </summary>
    private void OnBoostEvent(object sender, EventArgs eventArgs)
    {
        var boostEventArgs = (BoostEventArgs)eventArgs;

        if (currentObjective == null)
        {
            return;
        }
        bool isCorrectBoostType = BoostTypeMatchesObjective(boostEventArgs.GetEventType(), EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype));
        if (isCorrectBoostType)
        {

            HandleProgressButtons();
        }
    }

    /// <summary>
    /// Research boosts match research objectives, structure boosts match structure objectives, and
    /// production queue boosts match defenses or troops objectives. Every other pair, such as a
    /// research boost for a structure objective, returns false.
    /// </summary>
    private bool BoostTypeMatchesObjective(BoostType boostType, ObjectiveType objectiveType)
    {
        if (objectiveType == ObjectiveType.Research && boostType == BoostType.Research)
        {
            return true;
        }

        if (objectiveType == ObjectiveType.Structure && boostType == BoostType.Structure)
        {
            return true;
        }

        if (objectiveType == ObjectiveType.Defenses || objectiveType == ObjectiveType.Troops)
        {
            if (boostType == BoostType.ProductionQueue)
            {
                return true;
            }
        }

        return false;
    }

    //utility
    public void HandleShowMeButton()
    {
        Objective objective = currentObjective.GetObjective();
        if (objective == null)
        {
            showMeButton.gameObject.SetActive(false);
            return;
        }

        bool showHelpButton = MissionUtils.CanShowHelpButton(currentObjective.GetObjective(), currentObjective.level);
        showMeButton.gameObject.SetActive(showHelpButton);
        if (showHelpButton)
        {
            HandleProgressButtons();
        }
    }

    /// <summary>
    /// Recomputes the state from the objective type, level and level requirements. An unchanged
    /// state returns early. A state other than ShowMe, SpeedUp or FreeComplete leaves both the
    /// button and the stored buttonType as they were.
    /// </summary>
    private void HandleProgressButtons()
    {
        ObjectiveLevel objectiveLevel = currentObjective.GetObjectiveLevel();
        List<Requirement> requirements = objectiveLevel.requirements;
        ObjectiveType objectiveType = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype);
        MissionUtils.ShowMeButtonType showMeButtonState = MissionUtils.GetShowMeButtonState(objectiveType, currentObjective.level, requirements);

        if (buttonType == showMeButtonState)
        {
            return;
        }

        switch (showMeButtonState)
        {
            case MissionUtils.ShowMeButtonType.ShowMe:
                SetupShowMeButton();
                break;
            case MissionUtils.ShowMeButtonType.SpeedUp:
                SetupSpeedupButton();
                break;
            case MissionUtils.ShowMeButtonType.FreeComplete:
                SetupFreeButton();
                break;
        }
    }

    /// <summary>
    /// Primary style with a localized text label and no icon; clicks open mission help.
    /// </summary>
    private void SetupShowMeButton()
    {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, showMeButton);
        showMeIcon.enabled = false;
        showMeLabel.enabled = true;
        showMeLabel.text = LanguageContext.GetScriptLanguageEntry("show_me_recommended_mission");
        buttonType = MissionUtils.ShowMeButtonType.ShowMe;
        // Each setup method clears the listeners added from script, including the one from Start,
        // and then adds a single handler, so one click never runs both the help and the
        // free-complete handlers.
        showMeButton.onClick.RemoveAllListeners();
        showMeButton.onClick.AddListener(HelpOnClick);
    }

    /// <summary>
    /// Primary style showing the white icon and no label; clicks still go to the help handler.
    /// </summary>
    private void SetupSpeedupButton()
    {
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, showMeButton);
        showMeIcon.enabled = true;
        showMeIcon.color = Color.white;
        showMeLabel.enabled = false;
        buttonType = MissionUtils.ShowMeButtonType.SpeedUp;
        showMeButton.onClick.RemoveAllListeners();
        showMeButton.onClick.AddListener(HelpOnClick);
    }

    /// <summary>
    /// Green style with a localized label; this is the only state whose click runs free completion.
    /// </summary>
    private void SetupFreeButton()
    {
        ButtonUtils.ChangeButtonType(ButtonType.GreenActive, showMeButton);
        showMeIcon.enabled = false;
        showMeLabel.enabled = true;
        showMeLabel.text = LanguageContext.GetScriptLanguageEntry("free_recommended_mission");
        buttonType = MissionUtils.ShowMeButtonType.FreeComplete;
        showMeButton.onClick.RemoveAllListeners();
        showMeButton.onClick.AddListener(FreeCompleteOnClick);
    }

    //callbacks
    private void HelpOnClick()
    {
        MissionUtils.MissionHelpOnClick(currentObjective.GetObjective(), currentObjective.level);
    }

    /// <summary>
    /// Uses the first requirement's target subtype, so the objective level needs at least one
    /// requirement.
    /// </summary>
    private void FreeCompleteOnClick()
    {
        ObjectiveType objectiveType = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype);
        MissionUtils.MissionFreeCompleteOnClick(objectiveType, currentObjective.GetObjectiveLevel().requirements[0].TargetSubtype);
    }

    //utility
    /// <summary>
    /// Sets the currentObjective and several text/ button properties which referring to it.
    /// </summary>
    /// <param name="priorityObjective"></param>
    protected virtual void SetCurrentObjective(NewPriorityObjective priorityObjective)
    {
        // The field is assigned before the null check, so when there is no objective record the
        // reference still changes but the label keeps its old text.
        currentObjective = priorityObjective;
        Objective objective = currentObjective.GetObjective();
        if (objective == null)
        {
            return;
        }

        // Number shown in the label: the level for structure and research; the first requirement's
        // quantity for troops, defenses and key; that quantity plus one for hero (a quantity of 4
        // shows 5); and -1 for any other type.
        int scaledLevel = -1;
        switch (EnumUtils.GetObjectiveType(objective.Category.Subtype))
        {
            case ObjectiveType.Structure:
            case ObjectiveType.Research:
                scaledLevel = priorityObjective.level;
                break;
            case ObjectiveType.Troops:
            case ObjectiveType.Defenses:
            case ObjectiveType.Key:
                scaledLevel = priorityObjective.GetObjectiveLevel().requirements[0].Quantity;
                break;
            case ObjectiveType.Hero:
                scaledLevel = priorityObjective.GetObjectiveLevel().requirements[0].Quantity + 1;
                break;
        }

        string objectiveLevelString = scaledLevel.ToString();
        // The server entry is used as a format string with the level as {0}, so an entry like
        // "Farm {0}" at level 3 becomes "Farm 3". A missing entry falls back to the script's
        // unknown text.
        string objectiveName = LanguageContext.GetServerLanguageEntry(objective.Name);

        if (objectiveName == null)
        {
            objectiveName = LanguageContext.GetScriptLanguageEntry("unknown_text");
        }
        string objectiveLabelString = string.Format(objectiveName, objectiveLevelString);

        recommendedMissionLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(labelTag), objectiveLabelString);
    }

    protected void FindRecommendedObjective()
    {
        // An objective still in progress is kept; a new search runs only when there is no current
        // objective or it is complete.
        if (currentObjective != null && !currentObjective.IsComplete())
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();
        if (player == null || player.Controller == null)
        {
            return;
        }

        ObjectiveCache objectiveCache = player.Controller.objectiveCache;

        // Scans forward from the stored index. Because && binds tighter than ||, an entry is
        // skipped when it is complete or when its type is neither structure nor research.
        for (var i = currentObjectiveIndex; i < objectiveCache.priorityObjectives.Length; i++)
        {
            var priorityObj = objectiveCache.priorityObjectives[i];
            ObjectiveType objectiveType = EnumUtils.GetObjectiveType(priorityObj.GetObjective().Category.Subtype);
            if (priorityObj.IsComplete() || objectiveType != ObjectiveType.Structure && objectiveType != ObjectiveType.Research)
            {
                continue;
            }

            // A new pick re-enables showing and records its index, so the next search starts from
            // this entry.
            SetAllowRepeatedShowing(true);
            SetCurrentObjective(priorityObj);
            currentObjectiveIndex = i;
            return;
        }

        // If objective is not found
        OnNoObjectiveFound();
    }

    protected virtual void OnNoObjectiveFound()
    {

    }

    /// <summary>
    /// Base rule: the banner may slide out only when there is a current objective and the HUD is in
    /// the City state. The label subclass runs its own checks before this one.
    /// </summary>
    protected virtual bool ValidateSlideOut()
    {
        if (currentObjective == null)
        {
            return false;
        }

        HudStateManager hudStateManager = HudStateManager.Get();
        if (hudStateManager == null || hudStateManager.State != HudState.City)
        {
            return false;
        }

        return true;
    }

    //getters and setters
    protected bool GetAllowRepeatedShowing()
    {
        return allowRepeatedShowing;
    }

    /// <summary>
    /// Re-enables showing when the state the button would now have differs from the stored one. For
    /// example, a SpeedUp banner shown once becomes showable again after progress turns the button
    /// into FreeComplete.
    /// </summary>
    protected void UpdateAllowRepeatedShowing()
    {
        if (currentObjective == null)
        {
            return;
        }

        ObjectiveLevel objectiveLevel = currentObjective.GetObjectiveLevel();
        List<Requirement> requirements = objectiveLevel.requirements;
        ObjectiveType objectiveType = EnumUtils.GetObjectiveType(currentObjective.GetObjective().Category.Subtype);
        MissionUtils.ShowMeButtonType showMeButtonState = MissionUtils.GetShowMeButtonState(objectiveType, currentObjective.level, requirements);

        if (buttonType != showMeButtonState)
        {
            SetAllowRepeatedShowing(true);
        }
    }

    protected void SetAllowRepeatedShowing(bool allowRepeatedShowing)
    {
        this.allowRepeatedShowing = allowRepeatedShowing;
    }

    protected MissionUtils.ShowMeButtonType GetButtonType()
    {
        return buttonType;
    }
}
