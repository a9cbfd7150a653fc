/*
 * Displays one timer as a row in the expanded timer list. Init stores the timer, caches its name,
 * description and icon, sets which controls show, then calls Refresh. The owning list calls
 * Refresh again each second to redraw the progress slider, the labels and the action button.
 * Refresh also records which button look it chose in state. OnSpeedUpClick reads that state to
 * finish the timer instantly, open the speed-up panel or send an alliance help request. Refresh
 * reads the stored timer as a GameTimer, so Init must be given one.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single <see cref="ExpandedTimerComponentPanel"/> for the <see cref="ExpandedTimerPanel"/>.
/// </summary>
public class ExpandedTimerComponentPanel : MonoBehaviour
{
    public Image timerImage = null;
    public Slider timerProgressSlider = null;

	// Speedup Button
	public GameObject speedUpButton = null;
	public Text speedUpText = null;
	public Image speedUpIcon = null;
    public Image completeGlow = null;
    public Image assistGlow = null;
    public Button clickableArea = null;

	public Text taskLabel = null;
	public Text targetLabel = null;
	public Text timerLabel = null;

	public Sprite greenButton = null;
	public Sprite greenButtonGlow = null;
	public Sprite blueButton = null;
	public Sprite defaultButton = null;

	/// <summary>
	/// This key is passed to LanguageContext.GetScriptLanguageEntry to get the label shown on the
	/// free-complete button.
	/// </summary>
	[Translate("FREE!", false)]
	public static readonly string timer_complete = "timer_complete";
	[Translate("Assist", false)]
	public static readonly string timer_request_help = "timer_request_assist";

    /// <summary>
    /// Cached once in Init so that Refresh does not look up names every second. It is null when the
    /// timer is not a GameTimer.
    /// </summary>
    private string actionText;
    private string targetText;
    private ITimer timer;

	// Holds the current button state
	private TimerButtonState state;

    public ITimer Timer
    {
        get { return timer; }
    }

    /// <summary>
    /// Must run before Refresh or OnSpeedUpClick, because both use the stored timer.
    /// </summary>
    public void Init (ITimer timer)
    {
        this.timer = timer;
        actionText = GetActionDescription ();
        targetText = GetTargetDescription ();

        timerImage.sprite = GetSprite ();

        // The button and its click area depend only on whether boosting is allowed. Refresh
        // restyles the button only in that same case.
        speedUpButton.SetActive (timer.IsBoostingAllowed ());
        clickableArea.interactable = timer.IsBoostingAllowed ();
        // Hides the label and both glows until Refresh picks a state.
        speedUpText.enabled = false;
        completeGlow.enabled = false;
        assistGlow.enabled = false;
		Refresh ();
    }

	private bool IsUpgradeable()
	{
		return timer is UpgradeTimer;
	}

    /// <summary>
    /// Returns null for a non-GameTimer. Refresh then shows just ":" as the task label, because
    /// null plus ":" is ":".
    /// </summary>
    private string GetActionDescription()
    {
        GameTimer gametimer = timer as GameTimer;
        if (gametimer == null)
            return null;

        return GameScene.Get().timerDescriptions.GetTimerName (gametimer);
    }

    private string GetTargetDescription()
    {
        GameTimer gametimer = timer as GameTimer;
        if (gametimer == null)
            return null;

        return GameScene.Get().timerDescriptions.GetTimerDescription (gametimer);
    }

	private Sprite GetSprite()
    {
        GameTimer gametimer = timer as GameTimer;
        if (gametimer == null)
            return null;

        // The sprite name comes from the timer type, so every timer of one type shares an icon.
        return ResourceManager.GetActionSpriteResource (EnumUtils.GetTimerSpriteName(gametimer.GetTimerType ()));
    }

    public void Refresh()
    {
        GameTimer gametimer = timer as GameTimer;
        // Remaining time and duration are read once and feed both the slider and the free-finish
        // check below.
        long timeRemaining = gametimer.GetTimeRemaining();
        long duration = gametimer.GetDuration();
        float progress = UnityUtils.UpdateProgressSlider(duration, timeRemaining);
        timerProgressSlider.value = progress;

		// Details
		taskLabel.text = actionText + ":";
        timerLabel.text = TimeUtils.GetTimeDurationText(gametimer.GetTimeRemaining());
        targetLabel.text = targetText;

		Player model = Player.GetCurrentPlayer();
		// With no player, or when boosting is not allowed, the button keeps whatever look it had
		// before.
		if (model != null && timer.IsBoostingAllowed ())
		{
			BoostType boostType = GameTimer.GetBoostable (timer).GetBoostType ();

			// Free completion needs two things: the player allows an instant finish for this
			// remaining time, and the boost type is neither ProductionQueue nor Mission.
			bool enableFree = model.CheckInstantFinish (timeRemaining);
			bool validFree = boostType != BoostType.ProductionQueue && boostType != BoostType.Mission;
			
			// Free completion takes priority over alliance help, and alliance help over the
			// standard speed-up. For example, a Mission timer that the player could finish
			// instantly still shows Assist when alliance help is allowed and the player has an
			// alliance.
			if (enableFree && validFree) //Complete button
			{
                speedUpButton.GetComponent<Image>().sprite = greenButtonGlow;
                RectTransform rectT = speedUpButton.GetComponent<RectTransform>();
                // Every branch sets the sprite, size, position, icon, text and both glows.
                // Switching states therefore leaves nothing from the previous look. The free and
                // assist buttons are 158x68 at (4,1); the standard one is 140x50 at (-5,1).
                rectT.sizeDelta = new Vector2 (158, 68);
                rectT.anchoredPosition = new Vector3 (4, 1);
                speedUpIcon.enabled = false;
                speedUpText.enabled = true;
                completeGlow.enabled = true;
                assistGlow.enabled = false;
                speedUpText.text = LanguageContext.GetScriptLanguageEntry(timer_complete, null);
                state = TimerButtonState.FreeComplete;
			}
            else if (gametimer.IsAllianceHelpAllowed() && model.HasAlliance()) //Assist button
            {
                speedUpButton.GetComponent<Image>().sprite = blueButton;
                RectTransform rectT = speedUpButton.GetComponent<RectTransform>();
                rectT.sizeDelta = new Vector2(158, 68);
                rectT.anchoredPosition = new Vector3(4, 1);
                speedUpIcon.enabled = true;
                speedUpIcon.sprite = ResourceManager.GetActionSpriteResource("icon_helpally");
                speedUpText.enabled = false;
                completeGlow.enabled = false;
                assistGlow.enabled = true;
                state = TimerButtonState.AllianceHelp;
            }
			else if (!(enableFree && validFree)) //Standard speedup button
            {
                speedUpButton.GetComponent<Image>().sprite = defaultButton;
                RectTransform rectT = speedUpButton.GetComponent<RectTransform>();
                rectT.sizeDelta = new Vector2(140, 50);
                rectT.anchoredPosition = new Vector3(-5, 1);
                speedUpIcon.enabled = true;
                speedUpIcon.sprite = ResourceManager.GetActionSpriteResource("icon_speedup");
                speedUpText.enabled = false;
                completeGlow.enabled = false;
                assistGlow.enabled = false;
                state = TimerButtonState.Speedup;
			}
		}
    }

	/// <summary>
	/// state reflects the last Refresh, so the free-finish check is repeated here with the current
	/// remaining time.
	/// </summary>
	public void OnSpeedUpClick()
	{
        if (timer.IsBoostingAllowed ()) 
		{
			switch (state) 
			{
				case TimerButtonState.FreeComplete:
				case TimerButtonState.Speedup:
				{
					IBoost boostable = GameTimer.GetBoostable (timer);
					Player model = Player.GetCurrentPlayer ();

					GameTimer gametimer = timer as GameTimer;
					long timeRemaining = gametimer.GetTimeRemaining();

					BoostType bt = boostable.GetBoostType ();
					bool fastFinish = model.CheckInstantFinish (timeRemaining);
					bool validFastFinish = bt != BoostType.ProductionQueue && bt != BoostType.Mission;
					// If the instant finish is not allowed, or Execute returns false, the code
					// falls through and opens the speed-up panel instead.
					if (fastFinish && validFastFinish) 
					{
						var task = new InstantFinishTask (boostable);
						if (task.Execute ())
						{
							return;
						}
					} 

					UIController controller = UIController.GetUIController();
					controller.speedUpPanel.Init (boostable);
					BelsaNex.ClientUnity.Activity.ActivityManager.NewActivity (controller.speedUpPanel, true);
					// After the speed-up panel opens, the main HUD's timer panel is toggled.
					controller.mainHudPanel.ToggleTimerPanel ();
					break;
				}
				// If it is an alliance help, we send the alliance help request to the server.
				case TimerButtonState.AllianceHelp:
				{					
					// Refresh runs straight after the request so the button updates without
					// waiting for the next one-second tick.
					AllianceHelpRequest.RequestHelp (timer);
					Refresh ();
					break;
				}
			}
        }
    }
}
