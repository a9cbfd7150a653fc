/*
 * Shows one of three actions for the research now in progress (the speedup panel, alliance help or
 * a free instant finish) and handles their clicks. Init starts UpdateButtonState repeating every
 * updateRate seconds and also runs it once straight away. The updater and every click handler
 * first fetch the research through GetResearch. GetResearch returns null when nothing is being
 * researched or the research is already maxed, and in that case they do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

public class ResearchSpeedupButtonPanel : MonoBehaviour
{
    public Button speedupButton;
    public Button allianceHelpButton;
    public Button freeButton;

    /// <summary>
    /// The interval in seconds between refreshes; it is read only when Init starts the repeat.
    /// </summary>
    public float updateRate = 1f;

    public void Awake()
    {
        speedupButton.onClick.AddListener(ShowSpeedupPanelOnClick);
        allianceHelpButton.onClick.AddListener(RequestAllianceHelpOnClick);
        freeButton.onClick.AddListener(FreeSpeedupOnClick);
    }

    public void Init()
    {
        // The guard keeps repeated Init calls from stacking several refresh loops.
        if(!IsInvoking("UpdateButtonState"))
		{
            InvokeRepeating("UpdateButtonState", updateRate, updateRate);
		}

		UpdateButtonState();
    }

    private Research GetResearch()
    {
        Research research = ResearchUtils.GetCurrentResearch();

        if(research == null)
        {
            return null;
        }

        if(research.IsUpgradedToMax())
        {
            return null;
        }

        return research;
    }

    public void UpdateButtonState()
    {
        Research research = GetResearch();

        if(research == null)
        {
            return;
        }

        GameTimer timer = research.GetTimer();
        long addedTime = timer.GetTimeRemaining();
        Player player = Player.GetCurrentPlayer();

        if(player != null)
        {
            // Handle instant speedup button
            bool usingFreeSpeedup = player.CheckInstantFinish(addedTime);
            
            // The free finish wins unless the timer's boost is the production queue; alliance help
            // comes next when the timer allows it and the player has an alliance. A free finish on
            // a production-queue boost without help available matches no branch, so the buttons
            // keep their earlier states.
            if(usingFreeSpeedup && GameTimer.GetBoostable(timer).GetBoostType() != BoostType.ProductionQueue)
            {
                speedupButton.gameObject.SetActive(false);
                allianceHelpButton.gameObject.SetActive(false);
                freeButton.gameObject.SetActive(true);
            }
            else if(timer.IsAllianceHelpAllowed() && player.HasAlliance())
            {
                speedupButton.gameObject.SetActive(false);
                allianceHelpButton.gameObject.SetActive(true);
                freeButton.gameObject.SetActive(false);
            }
            else if(!usingFreeSpeedup)
            {
                speedupButton.gameObject.SetActive(true);
                allianceHelpButton.gameObject.SetActive(false);
                freeButton.gameObject.SetActive(false);
            }
        }
    }

    #region Research Speedup Control
 
    private void ShowSpeedupPanelOnClick()
    {
        Research research = GetResearch();

        if(research == null)
        {
            return;
        }

        UIController controller = UIController.GetUIController();
        controller.speedUpPanel.Init(research);
        ActivityManager.Show( controller.speedUpPanel );
    }

    private void RequestAllianceHelpOnClick()
    {
        Research research = GetResearch();

        if(research == null)
        {
            return;
        }

		AllianceHelpRequest.RequestHelp(research.GetTimer());

        // Refreshes right away so the visible button reflects the help request.
        UpdateButtonState();
    }

    private void FreeSpeedupOnClick()
    {
        Research research = GetResearch();

        if(research == null)
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();
        GameTimer researchTimer = research.GetTimer();
        long addedTime = researchTimer.GetTimeRemaining();
        bool isFreeSpeedup = player.CheckInstantFinish(addedTime);

        // When the instant finish is not allowed or does not execute, control falls through and
        // opens the speedup panel instead.
        if(isFreeSpeedup && research.GetBoostType() != BoostType.ProductionQueue)
        {
			InstantFinishTask ift = new InstantFinishTask( research );
			if(ift.Execute())
			{
				return;
			}
        }

        UIController controller = UIController.GetUIController();
        controller.speedUpPanel.Init(research);
        ActivityManager.Show( controller.speedUpPanel, true );
        controller.mainHudPanel.ToggleTimerPanel();
    }

    #endregion
}
