/*
 * Shows the research overview window: six category tiles, which open their detail panels, and the
 * progress of the research now running, in either an expanded or a collapsed view. Start wires the
 * tiles and the two view toggles. OnEnable and each toggle rebuild the labels through
 * InitCurrentResearchPanel, which branches on whichever view is active. Update then polls the
 * running research every frame while a progress view is visible, and when nothing is being
 * researched the window falls back to the idle panel, which also stops the polling.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResearchOverviewPanel : WindowPanel
{
    public Text researchTimeRemaining;

    public Text currentResearchLabel;
    public Text currentResearchLevelLabel;
    public Image currentResearchSprite;
    public Slider currentResearchSlider;
    public GameObject idlePanel;
    public GameObject expandedProgressPanel;
    public Button expandedPanelButton;

    public GameObject collapsedProgressPanel;
    public Button collapsedPanelButton;
    public Text collapsedNameLabel;
    public Slider collapsedProgressSlider;
    public Text collapsedProgressLabel;

    public ResearchOverviewComponent offensiveComponent;
    public ResearchOverviewComponent defensiveComponent;
    public ResearchOverviewComponent efficiencyComponent;
    public ResearchOverviewComponent operationsComponent;
    public ResearchOverviewComponent droneComponent;
    public ResearchOverviewComponent specializedComponent;

    public ResearchPanel offensivePanel;
    public ResearchPanel defensivePanel;
    public ResearchPanel operationsPanel;
    public ResearchPanel specialPanel;
    public ResearchPanel dronePanel;
    public ResearchPanel specializedPanel;

    public ResearchSpeedupButtonPanel speedupButtonPanel;
    
    /// <summary>
    /// Localization keys passed to GetScriptLanguageEntry for the level text and the remaining-time
    /// text.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("Level", false)]
    public const string levelText = "research_overview_level";
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("remaining", false)]
    public const string remainingText = "research_overview_remaining";
    
    /// <summary>
    /// Sets up the speedup panel, the toggles and every category tile. The expanded view's button
    /// collapses it, and the collapsed view's button expands it.
    /// </summary>
    private void Start()
    {
        speedupButtonPanel.Init();
        expandedPanelButton.onClick.AddListener(() => ToggleProgressPanel(false));
        collapsedPanelButton.onClick.AddListener(() => ToggleProgressPanel(true));

        offensiveComponent.Init();
        defensiveComponent.Init();
        operationsComponent.Init();
        droneComponent.Init();
        efficiencyComponent.Init();
        specializedComponent.Init();
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Polls only while one of the progress views is shown, so the slider and the countdown follow
    /// the running research.
    /// </summary>
    public void Update()
    {
        if(expandedProgressPanel.activeSelf || collapsedProgressPanel.activeSelf)
        {
            UpdateProgress();
        }
    }
   
    private void UpdateProgress()
    {
        // If both views are active, the collapsed one is updated. With no research running, the
        // window switches to idle.
        if(ResearchUtils.IsPlayerResearching() && collapsedProgressPanel.activeSelf)
        {
            CollapsedResearchPanel();
        }
        else if(ResearchUtils.IsPlayerResearching() && expandedProgressPanel.activeSelf)
        {
            ExpandedResearchPanel();
        }
        else
        {
            NoResearchActive();
        }
    }

    private void ExpandedResearchPanel()
    {
        Research research = ResearchUtils.GetCurrentResearch();
        var durationRemaining = research.GetUpgradeTimeRemaining();
        var duration = research.GetUpgradeDuration();
        // The slider value comes from the total duration and the time remaining. The text is the
        // remaining time followed by the localized remaining word.
        currentResearchSlider.value = UnityUtils.UpdateProgressSlider(duration, durationRemaining);
        researchTimeRemaining.text = TimeUtils.GetTimeDurationText(durationRemaining) + " " + LanguageContext.GetScriptLanguageEntry(remainingText);
    }

    private void CollapsedResearchPanel()
    {
        Research research = ResearchUtils.GetCurrentResearch();
        var durationRemaining = research.GetUpgradeTimeRemaining();
        var duration = research.GetUpgradeDuration();
        collapsedProgressSlider.value = UnityUtils.UpdateProgressSlider(duration, durationRemaining);
        // The collapsed view shows the remaining time without the localized word.
        collapsedProgressLabel.text = TimeUtils.GetTimeDurationText(durationRemaining);
    }

    /// <summary>
    /// Hiding both progress views also makes Update skip polling until a toggle shows one of them
    /// again.
    /// </summary>
    private void NoResearchActive()
    {
        idlePanel.SetActive(true);
        expandedProgressPanel.SetActive(false);
        collapsedProgressPanel.SetActive(false);
        currentResearchLabel.text = string.Empty;
    }

    /// <summary>
    /// Refreshes every category tile, then fills the active progress view with the running
    /// research's name, level and, in the expanded view, its icon.
    /// </summary>
    public void InitCurrentResearchPanel()
    {
        offensiveComponent.Refresh();
        defensiveComponent.Refresh();
        operationsComponent.Refresh();
        droneComponent.Refresh();
        efficiencyComponent.Refresh();
        specializedComponent.Refresh();

        if(ResearchUtils.IsPlayerResearching())
        {
            Research research = ResearchUtils.GetCurrentResearch();
            ResearchType researchType = EnumUtils.GetResearchType(research.Subtype);
            string researchName = MeltaTro.Localization.LanguageContextHelper.GetResearchNameFromMold(researchType);
            // The level being researched is one above the held level. For example, holding level 3
            // shows Level 4.
            int researchingLevel = research.Level + 1;
            idlePanel.SetActive(false);

            if (expandedProgressPanel.activeSelf)
            {
                currentResearchLabel.text = researchName;
                int maxLevel = research.GetMaxLevel();
                // Research with several levels shows the level as 4/10; single-level research
                // shows the number alone.
                if (maxLevel > 1)
                {
                    currentResearchLevelLabel.text = LanguageContext.GetScriptLanguageEntry("researching_text") + " <b>" + LanguageContext.GetScriptLanguageEntry(levelText) + " " + researchingLevel + "/" +
                        research.GetMaxLevel() + "</b>";
                }
                else
                {
                    currentResearchLevelLabel.text = LanguageContext.GetScriptLanguageEntry("researching_text") + " <b>" + LanguageContext.GetScriptLanguageEntry(levelText) + " " + researchingLevel + "</b>";
                }
                currentResearchSprite.sprite = SpriteUtils.GetSprite(researchType);
                // Updates the slider and time straight away instead of waiting for the next
                // Update.
                UpdateProgress();
            }
            else
            {
                UpdateProgress();
                // The research name followed by the level in orange rich text.
                collapsedNameLabel.text = researchName + " <color=#FFAC4BFF>" + LanguageContext.GetScriptLanguageEntry(levelText) + " " + researchingLevel + "</color>"; 
            }
        }
        else
        {
            NoResearchActive();
        }
    }

    /// <summary>
    /// Switches the views first, so InitCurrentResearchPanel, which checks which view is active,
    /// fills the one now shown.
    /// </summary>
    private void ToggleProgressPanel(bool expanded)
    {
        ToggleProgressPanelState(expanded);

        InitCurrentResearchPanel();
    }

    private void ToggleProgressPanelState(bool expanded)
    {
        expandedProgressPanel.SetActive(expanded);
        collapsedProgressPanel.SetActive(!expanded);
    }

    /// <summary>
    /// Each enable rebuilds the tiles and labels, then forces the collapsed view and fires a
    /// tutorial event for this panel.
    /// </summary>
    private void OnEnable()
    {
        InitCurrentResearchPanel();

        // Default to the collapsed version
        ToggleProgressPanelState(false);

        // Tutorial Call
        PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
    }
}
