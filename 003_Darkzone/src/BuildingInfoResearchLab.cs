using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel for the research lab. It shows the research speed modifier and, while the player is
/// researching, the research name, the time remaining and a progress dial that refreshes once a
/// second.
/// </summary>
public class BuildingInfoResearchLab : BuildingInfoBaseClass
{
    /// <summary>
    /// Slider for how quickly research is completed UI Text.
    /// </summary>
    public Text currentResearchSpeed;

    /// <summary>
    /// Research Center available status UI Text.
    /// </summary>
    public Text researchLabStatusText;

    /// <summary>
    /// Research name currently in progress UI Text.
    /// </summary>
    public Text researchName;

    /// <summary>
    /// Determines whether the research is being built and shows the line animation
    /// </summary>
    public GameObject researchDial;

    /// <summary>
    /// UI Image that displays how much time is left in the upgrade.
    /// </summary>
    public Image progressDial;

    /// <summary>
    /// Research Time line text.
    /// </summary>
    public Text researchTimeRemaining;
    //*********************************************************************
    //*  * Functions that override functions from parent class
    //*********************************************************************
    /// <summary>
    /// Handles population of the info panel.
    /// </summary>
    /// <param name="structure">The structure this panel represents.</param>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);
        //
        // Current Research Speed %
        //
        Stat researchSpeedStat = structure.GetStat("research_speed_modifier");
        // A lab without a research_speed_modifier stat shows a zero modifier instead of throwing
        // on a null stat.
        double speedModifier = researchSpeedStat?.Modifier ?? 0;
        string speedText = CostUtils.DisplayModifierAsSignedPercentage(speedModifier);
        //
        // place the speed text under proper tag
        //
        currentResearchSpeed.text = speedText;
        //
        // ========================================================================================
        //      RESEARCH LAB STATUS
        // ========================================================================================
        //
        if (ResearchUtils.IsPlayerResearching()) // researching
        {
            // Show the text that shows the status of this building
            researchLabStatusText.text = "Researching";
            //
            // find out the research name and level
            //
            Research currentResearch = ResearchUtils.GetCurrentResearch();
            // This local researchName hides the Text field of the same name, so the field below
            // must be reached through this.researchName.
            String researchSubType = currentResearch.Subtype;
            String researchName = LanguageContextHelper.GetResearchNameFromMold(researchSubType.GetResearchType());
            //
            // place the research name in the proper text tag
            //
            this.researchName.text =
                "Researching <color=#9AD5FE>" +
                researchName + "</color>";
            // Turn on research name
            this.researchName.gameObject.SetActive(true);
            //
            // find out the upgrade time remaining and place it in the proper tag
            //
            long upgradeTimeRemainingMs = currentResearch.GetUpgradeTimeRemaining();
            // Both values are in milliseconds and feed the same dial calculation used by
            // UpdateSliderProgress.
            long upgradeDurationMs = currentResearch.GetUpgradeDuration();

            researchTimeRemaining.text =
                "<color=#9AD5FE><b>" +
                TimeUtils.GetTimeDurationTextLargeNumbers(upgradeTimeRemainingMs) +
                "</b></color> remaining";
            // Turn on time remaining
            this.researchTimeRemaining.gameObject.SetActive(true);
           
            // Get % of slider/dial to set
            float percentageDone = UnityUtils.UpdateProgressSlider(upgradeDurationMs,upgradeTimeRemainingMs);
            // update the dial with proper value
            progressDial.fillAmount = percentageDone;
            // turn on the Research-in-progress circle
            researchDial.gameObject.SetActive(true);
            // Repeat every second to update the Research slider
            if (!IsInvoking(nameof(UpdateSliderProgress)))
            {
                // The IsInvoking guard stops repeated calls to PopulateInfoPanel from stacking
                // several once-a-second timers on the same method.
                InvokeRepeating(nameof(UpdateSliderProgress), 1.0f, 1.0f);
            }
        }
        else // free, idle
        {
            // The repeating update is not cancelled here; it stops itself on its next tick once no
            // research is running.
            researchLabStatusText.text = "Idle";
            researchName.gameObject.SetActive(false);
            researchTimeRemaining.gameObject.SetActive(false);
            researchDial.SetActive(false);
        }
        //
        // ==========================  all done
        //
    }
        
    /// <summary>
    /// Repeatedly invoked to keep updating the research progress dial
    /// </summary>
    void UpdateSliderProgress()
    {
        // Checked on every tick because research can finish between ticks, and GetCurrentResearch
        // is only read while researching.
        if (ResearchUtils.IsPlayerResearching()) // researching
        {
            // get the current research
            Research currentResearch = ResearchUtils.GetCurrentResearch();
            //
            // find out the upgrade time remaining and place it in the proper tag
            //
            long upgradeTimeRemainingMs = currentResearch.GetUpgradeTimeRemaining();
     
            //
            // get the percentage from remaining in this upgrade
            //
            long upgradeDurationMs = currentResearch.GetUpgradeDuration();
            
            float percentageDone = UnityUtils.UpdateProgressSlider(upgradeDurationMs, upgradeTimeRemainingMs);
            //
            // update the progress dial
            //
            // update the dial with proper value
            progressDial.fillAmount = percentageDone;
            // turn on the Research-in-progress circle
            researchDial.gameObject.SetActive(true);
            //
            // update a tag
            //
            researchTimeRemaining.text =
                "<color=#9AD5FE><b>" +
                TimeUtils.GetTimeDurationTextLargeNumbers(upgradeTimeRemainingMs) +
                "</b></color> remaining";
        }
        else // stop the invoke 
        {
            // This ends the timer started in PopulateInfoPanel; opening the panel again during a
            // new research starts it again.
            CancelInvoke(nameof(UpdateSliderProgress));
        }
    }
    /// <summary>
    /// If there is a upgrade in progress, show the speed up
    /// </summary>
    public void showSpeedupPanelOnClick()
    {
        // Do nothing if the research lab is inactive
        if (!ResearchUtils.IsPlayerResearching())
        { return; }
        //
        // Get access to the target UIController, and open the speed up panel
        //
        Research currentResearch = ResearchUtils.GetCurrentResearch();
        // Does nothing while the lab is idle, so the speed-up panel is only ever initialised with
        // a running research.
        UIController uiController = UIController.GetUIController();
        uiController.speedUpPanel.Init(currentResearch);
        ActivityManager.Show(uiController.speedUpPanel, true);
    }
}
