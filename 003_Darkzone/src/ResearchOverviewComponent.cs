/*
 * Drives one category tile on the research overview. It gathers the research molds of its
 * category, sums their max levels into a point total, and compares that total with the levels the
 * player holds to draw a progress ring. Refresh then picks one of three looks: complete when every
 * research is at max, available when any research's next level passes both the requirement and the
 * cost checks, and unavailable otherwise. Init must run first: it wires the button to the
 * category's detail panel and loads the molds that every later check reads.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using MeltaTro.Scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResearchOverviewComponent : MonoBehaviour {

    public ResearchCategoryType categoryType;
    public Text label;
    public Image icon;
    public Image flatIcon;
    public Image progressCircleBase;
    public Image progressCircleFill;
    public Text progressLabel;
    public Image statusLight;
    public Image completeIcon;
    public Sprite baseLight;
    public Sprite completeLight;
    public Button button;

    /// <summary>
    /// Dark ring colour used by the available and unavailable looks; the complete look uses white.
    /// </summary>
    private static Color baseRingColor = new Color(35/255f, 42/255f, 64/255f);
    /// <summary>
    /// Both this list and maxSkillPoints are filled only by GetResearchMolds. Nothing clears them,
    /// so each Init call appends to them again.
    /// </summary>
    private List<ResearchMold> researchMolds = new List<ResearchMold>();
    private int maxSkillPoints = 0;

    /// <summary>
    /// Keeps the molds whose category subtype matches this tile's category. Example: three molds
    /// with max levels 10, 5 and 5 give maxSkillPoints 20.
    /// </summary>
    void GetResearchMolds()
    {
        MoldManager manager = MoldManager.Get();
        List<ResearchMold> researchMolds = manager.GetMolds<ResearchMold>();
        foreach (ResearchMold mold in researchMolds)
        {
            if (mold.category.subtype.Equals(EnumUtils.GetResearchCategorySubtype(categoryType)))
            {
                this.researchMolds.Add(mold);
                this.maxSkillPoints += mold.GetMaxLevel();
            }
        }
    }

    /// <summary>
    /// Sums the player's levels over this category's molds, looked up by subtype; research the
    /// player has never started adds 0.
    /// </summary>
    int GetCurrentSkillPoints()
    {
        int currentPoints = 0;

        Player player = Player.GetCurrentPlayer();
        List<Research> research = player.GetResearch();
        foreach (ResearchMold loopMold in this.researchMolds)
        {
            Research playerResearch = research.Find(r => r.Subtype.Equals(loopMold.subtype));
            if (playerResearch != null)
            {
                currentPoints += playerResearch.Level;
            }
        }
        return currentPoints;
    }

    public void Init()
    {
        ResearchPanel panel = null;
        UIController controller = UIController.GetUIController();
        if (controller == null)
        {
            LogUtils.LogWarning("No UI Controller present!");
        }

        // Maps the category to its detail panel on the UI controller; a category that matches no
        // case leaves panel null.
        switch (categoryType)
        {
            case ResearchCategoryType.Defensive:
                panel = controller.researchOverviewPanel.defensivePanel;
                break;
            case ResearchCategoryType.Drone:
                panel = controller.researchOverviewPanel.dronePanel;
                break;
            case ResearchCategoryType.Offensive:
                panel = controller.researchOverviewPanel.offensivePanel;
                break;
            case ResearchCategoryType.Operations:
                panel = controller.researchOverviewPanel.operationsPanel;
                break;
            case ResearchCategoryType.Special:
                panel = controller.researchOverviewPanel.specialPanel;
                break;
            case ResearchCategoryType.Specialized:
                panel = controller.researchOverviewPanel.specializedPanel;
                break;
            default:
                LogUtils.LogWarning("Research category type should not exist!");
                break;
        }
        // The lambda captures the panel chosen above, so the click target is fixed when Init runs.
        button.onClick.AddListener(() => OnButtonClick(panel));

        GetResearchMolds();

        Refresh();
    }

    private void OnButtonClick(ResearchPanel panel)
    {
        ActivityManager.Show(panel);
    }

    /// <summary>
    /// The checks run in this order, so a fully maxed category shows as complete even though
    /// nothing is left to research. Otherwise one affordable research is enough for the available
    /// look.
    /// </summary>
    public void Refresh()
    {
        if (AllResearchCompleted())
        {
            DisplayComplete();
        }
        else if (AvailableResearchCheck())
        {
            DisplayAvailable();
        }
        else
        {
            DisplayUnavailable();
        }
    }

    private bool AllResearchCompleted()
    {
        List<Research> research = Player.GetCurrentPlayer().GetResearch();
        foreach (ResearchMold loopResearch in researchMolds)
        {
            Research playerResearch = research.Find(r => r.Subtype.Equals(loopResearch.subtype));
            // A research the player has no record for counts as incomplete. The category is
            // complete only when every mold has a player record at max level.
            if (playerResearch == null || !playerResearch.IsUpgradedToMax())
            {
                return false;
            }
        }
        return true;
    }

    private bool AvailableResearchCheck()
    {
        List<Research> research = Player.GetCurrentPlayer().GetResearch();
        foreach (ResearchMold loopResearch in researchMolds)
        {
            Research playerResearch = research.Find(r => r.Subtype.Equals(loopResearch.subtype));

            // Without a player record, the mold is cast to Research and goes through the same
            // max-level, requirement and cost checks.
            if (playerResearch == null)
            {
                // This allows us to check the second level for first level research
                playerResearch = (Research)loopResearch;
            }

            if (!playerResearch.IsUpgradedToMax())
            {
                // The next level supplies the costs to check. Requirements and costs must both
                // pass for this research to make the category available.
                IUpgradeLevel nextLevel = (IUpgradeLevel)playerResearch.GetNextLevel();
                if (UpgradeExtensions.ValidateRequirements(playerResearch) &&
                    UpgradeExtensions.ValidateCosts(playerResearch, Player.GetCurrentPlayer(), nextLevel))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Example: if the first level of one subtype needs lab 3 and another needs lab 2, the result
    /// is 2. A subtype that is not in this category stops the search at once and returns the
    /// minimum found so far.
    /// </summary>
    private int ResearchMoldLabLevel(string[] researchSubtypes)
    {
        // -1 signals that there's no required research lab.
        // Returns the lowest possible research lab level to unlock these researches.
        int minLevel = -1;

        foreach (string loopString in researchSubtypes)
        {
            ResearchMold foundMold = researchMolds.Find(r => r.subtype.Equals(loopString));

            if (foundMold == null)
            {
                return minLevel;
            }

            // Always check the first level of research- it's the only level around here that makes any sense
            // So don't even bother checking later levels
            RequirementMold[] requirements = foundMold.levels[1].requirements;
            // Only requirements aimed at the research lab count toward the minimum.
            foreach (RequirementMold requirement in requirements)
            {
                if (requirement.target_subtype.Equals("researchlab"))
                {
                    if (minLevel == -1 || requirement.level < minLevel)
                    {
                        minLevel = requirement.level;
                    }
                }
            }
        }
        return minLevel;
    }

    /// <summary>
    /// Unavailable: flat inactive-coloured icon and label, dark ring, and orange progress text with
    /// the fill shown.
    /// </summary>
    private void DisplayUnavailable()
    {
        flatIcon.color = TextUtils.inactiveColor;
        ToggleIcon(false);
        label.color = TextUtils.inactiveColor;
        progressCircleBase.color = baseRingColor;
        progressCircleFill.gameObject.SetActive(true);
        progressLabel.color = TextUtils.orangeColor;
        statusLight.sprite = baseLight;
        SetProgress(false);
        completeIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Complete: everything white, fill hidden, complete light and complete icon shown.
    /// </summary>
    private void DisplayComplete()
    {
        flatIcon.color = Color.white;
        ToggleIcon(false);
        label.color = Color.white;
        progressCircleBase.color = Color.white;
        progressCircleFill.gameObject.SetActive(false);
        progressLabel.color = Color.white;
        statusLight.sprite = completeLight;
        SetProgress(true);
        completeIcon.gameObject.SetActive(true);
    }


    /// <summary>
    /// Differs from the unavailable look by showing the glowing icon instead of the flat one;
    /// flatIcon's colour is not touched here.
    /// </summary>
    private void DisplayAvailable()
    {
        ToggleIcon(true);
        label.color = Color.white;
        progressCircleBase.color = baseRingColor;
        progressCircleFill.gameObject.SetActive(true);
        progressLabel.color = TextUtils.orangeColor;
        statusLight.sprite = baseLight;
        SetProgress(false);
        completeIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: 6 of 20 points shows 6/20 and a fill of 0.3. The complete case writes max/max and
    /// leaves fillAmount unchanged, because the complete look hides the fill.
    /// </summary>
    private void SetProgress(bool isComplete)
    {
        if (isComplete)
        {
            progressLabel.text = maxSkillPoints + "/" + maxSkillPoints;
        }
        else
        {
            int currentPoints = GetCurrentSkillPoints();
            progressLabel.text = currentPoints + "/" + maxSkillPoints;
            progressCircleFill.fillAmount = ((float)currentPoints) / maxSkillPoints;
        }
    }


    /// <summary>
    /// Exactly one of the two icons is active at any time.
    /// </summary>
    private void ToggleIcon(bool showGlowing)
    {
        icon.gameObject.SetActive(showGlowing);
        flatIcon.gameObject.SetActive(!showGlowing);
    }
}
