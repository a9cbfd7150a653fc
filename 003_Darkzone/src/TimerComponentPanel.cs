/*
 * Displays one timer as a compact entry with an icon, the remaining time, a progress bar and a
 * free-complete button with a glow. Init stores the timer, sets the icon from the timer type,
 * resets to the normal look and then calls RefreshTimer. The owning panel calls RefreshTimer again
 * each second. Remaining time comes from the completion time minus server time. RefreshTimer
 * lights the free-complete look whenever the timer qualifies. Pressing that button runs
 * FreeComplete, which checks again before finishing.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component found on the <see cref="TimerPanel"/>.
/// </summary>
public class TimerComponentPanel : MonoBehaviour
{
    public Text timerText;
    public Image timerIcon;
    public Image glow;
    public Slider progressBar;

    private ITimer timer;

    public GameObject freeComplete = null;
    public Button freeCompleteButton = null;

    public ITimer Timer
    {
        get { return timer; }
    }

    public void Awake()
    {
        // Attached once in Awake, so calling Init again on the same panel for a new timer adds no
        // duplicate listener.
        freeCompleteButton.onClick.AddListener(FreeComplete);
    }

    public void Init(ITimer timer)
    {
        this.timer = timer;

		// A non-GameTimer is treated as type Other for its icon.
		TimerType timerType = GetTimerType ();
        var sprite = GetSprite(timerType);
        // When no sprite is found, the icon from the prefab or the previous timer stays.
        if (sprite != null)
        {
            timerIcon.sprite = sprite;
        }

        // RefreshTimer touches the free-complete look only when boosting is allowed. Resetting
        // here stops a reused panel from keeping the last timer's green state.
        ResetFreeComplete();
        RefreshTimer();
    }

    private void ResetFreeComplete()
    {
        timerText.color = Color.white;
        glow.gameObject.SetActive(false);
        freeComplete.SetActive(false);
        freeCompleteButton.interactable = false;
    }

    private Sprite GetSprite(TimerType timerType)
    {
        return ResourceManager.GetActionSpriteResource(EnumUtils.GetTimerSpriteName(timerType));
    }

	private TimerType GetTimerType()
	{
		GameTimer gametimer = timer as GameTimer;
		return gametimer == null ? TimerType.Other : gametimer.GetTimerType();
	}

    public void RefreshTimer ()
    {
        Player currentPlayer = Player.GetCurrentPlayer ();

        // This value goes negative once the completion time has passed. It is clamped to zero only
        // after the instant-finish check. For example, completion 1000 and server time 1010 pass
        // -10 to CheckInstantFinish and display as 0.
        long unadjustedRemainingTime = timer.GetCompletionTime () - TimerManager.GetServerTimeSeconds ();

        if (timer.IsBoostingAllowed ()) 
		{
			BoostType bt = GameTimer.GetBoostable (timer).GetBoostType ();

			bool fastFinish = currentPlayer.CheckInstantFinish (unadjustedRemainingTime);
			bool validFastFinish = bt != BoostType.ProductionQueue && bt != BoostType.Mission;
			// Both conditions match the checks in FreeComplete, so the button is enabled only when
			// a click would try an instant finish.
			if (fastFinish && validFastFinish) 
			{
				this.timerText.color = TextUtils.successColor;
				this.glow.gameObject.SetActive (true);
				this.freeComplete.SetActive (true);
				this.freeCompleteButton.interactable = true;
				
			} 
			else 
			{
				this.timerText.color = Color.white;
				this.glow.gameObject.SetActive (false);
				this.freeComplete.SetActive (false);
				this.freeCompleteButton.interactable = false;
			}
        }

        unadjustedRemainingTime = Math.Max (unadjustedRemainingTime, 0);
        timerText.text = TimeUtils.GetTimeDurationText (unadjustedRemainingTime);
        // Only a GameTimer provides a duration, so other timers leave the progress bar as it is.
        GameTimer gameTimer = timer as GameTimer;
        if (gameTimer != null)
        {
            progressBar.value = UnityUtils.UpdateProgressSlider (gameTimer.GetDuration (), unadjustedRemainingTime);
        }
    }

    /// <summary>
    /// Eligibility is checked again with the current server time, because the button state comes
    /// from the last refresh. If the timer is not eligible, or Execute fails, the click does
    /// nothing.
    /// </summary>
    private void FreeComplete()
    {
        IBoost boostable = GameTimer.GetBoostable (timer);
        BoostType bt = boostable.GetBoostType ();

        long unadjustedRemainingTime = timer.GetCompletionTime () - TimerManager.GetServerTimeSeconds ();
        bool fastFinish = Player.GetCurrentPlayer ().CheckInstantFinish (unadjustedRemainingTime);
        bool validFastFinish = bt != BoostType.ProductionQueue && bt != BoostType.Mission;

        if (fastFinish && validFastFinish)
        {
            var task = new InstantFinishTask (boostable);
            if (task.Execute ())
            {
                return;
            }
        }
    }


    /// <summary>
    /// Opens or closes the main HUD's timer panel, if a UI controller exists.
    /// </summary>
    public void OnTimerClick()
    {
        UIController controller = UIController.GetUIController();
        if (controller != null)
        {
            controller.mainHudPanel.ToggleTimerPanel();
        }
    }
}
