/*
 * Animates the recommended-mission banner in a timer loop built from Invoke calls. SlideOut shows
 * the banner when allowed; SlideIn waits for the animator to finish fading, then schedules the
 * next SlideOut after the base class's bannerTime. OnStart starts the loop after initialBannerTime
 * and subscribes to network events and to scene init. Interrupt cuts a visible banner short and
 * retries later; it runs when an objective completes, when the component is disabled and on
 * alliance help events. ValidateSlideOut adds conditions that keep the banner hidden while
 * alliance help requests exist or the plot panel is open.
 */
using System;
using System.Linq;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using static MeltaTro.Data.AllianceHelpRequest;
using BelsaNex.ClientUnity.Net.Event;

public class RecommendedMissionLabel : RecommendedMissionBase
{
    public UnityEngine.UI.Image buttonImage;
    public UnityEngine.UI.Image showButtonImage;

    /// <summary>
    /// Seconds to wait before retrying SlideOut after an interrupt or a failed validation.
    /// </summary>
    private readonly float checkValidationTime = 5f;

    protected override void OnStart()
    {
        // Invoke looks methods up by name, so renaming SlideOut or SlideIn breaks the timer loop
        // without any compile error.
        Invoke("SlideOut", initialBannerTime);
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null)
        {
            gameSession.NetworkEventHandler.NetworkEvents += OnNetworkEvents;
            gameSession.SceneInitEvent += SceneInit;
        }
    }

    public void OnDisable()
    {
        Interrupt();
    }

    // Alliance help
    private void OnNetworkEvents(object sender, EventArgs e)
    {
        AbstractNetworkEvent networkEvent = e as AbstractNetworkEvent;
        // Only alliance_help events are examined, and the cast to NetworkAllianceHelpEvent relies
        // on that type string. The banner is interrupted when the request's CanHelp check passes
        // for the current player.
        if (networkEvent.type.Equals("alliance_help"))
        {
            bool hasExpiredHelp = ((NetworkAllianceHelpEvent)networkEvent).AllianceHelpRequest.CanHelp(Player.GetCurrentPlayer(), AlreadyHelpedPredicate);
            if (hasExpiredHelp)
            {
                Interrupt();
            }
        }
    }

    /// <summary>
    /// After the base class disables the button, this picks the next objective and interrupts any
    /// visible banner, so it reappears later with the new objective.
    /// </summary>
    protected override void HandleObjectiveEvent()
    {
        base.HandleObjectiveEvent();
        FindRecommendedObjective();
        Interrupt();
    }

    //utility
    public void Interrupt()
    {
        // Unity's overloaded equality makes this true for a destroyed component, so calls after
        // destruction do nothing.
        if (this == null || animator == null)
        {
            return;
        }

        // Only a visible or fading-in banner is interrupted. The pending SlideIn is cancelled and
        // SlideOut is retried after checkValidationTime, 5 seconds.
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("idle_visible") || animator.GetCurrentAnimatorStateInfo(0).IsTag("fade_in"))
        {
            CancelInvoke("SlideIn");
            animator.SetTrigger("Interrupt");
            Invoke("SlideOut", checkValidationTime);
        }
    }

    /// <summary>
    /// Locks the button while hiding, then polls the animator. During a fade it reschedules itself
    /// after the clip's length. A fully visible banner gets the Slide trigger and a recheck after
    /// the fade-out length. Any other state schedules the next SlideOut after bannerTime.
    /// </summary>
    private void SlideIn()
    {
        if (buttonImage != null)
        {
            buttonImage.raycastTarget = false;
        }
        showMeButton.interactable = false;
        if (showButtonImage != null)
        {
            showButtonImage.raycastTarget = false;
        }

        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;

        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("fade_in"))
        {
            // First throws if the animator controller has no clip with exactly this name.
            float fadeInTime = clips.First(x => x.name.Equals("Standalone Recommended Missions - Fade In")).length;
            Invoke("SlideIn", fadeInTime);
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsTag("fade_out"))
        {
            float fadeOutTime = clips.First(x => x.name.Equals("Standalone Recommended Missions - Fade Out")).length;
            Invoke("SlideIn", fadeOutTime);
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsTag("idle_visible"))
        {
            float fadeOutTime = clips.First(x => x.name.Equals("Standalone Recommended Missions - Fade Out")).length;
            animator.SetTrigger("Slide");
            Invoke("SlideIn", fadeOutTime);
        }
        else
        {
            Invoke("SlideOut", bannerTime);
        }
    }

    /// <summary>
    /// Unlocks the button, then shows the banner only when validation passes and repeated showing
    /// is allowed. Otherwise it checks again every checkValidationTime seconds.
    /// </summary>
    private void SlideOut()
    {
        if (buttonImage != null)
        {
            buttonImage.raycastTarget = true;
        }
        showMeButton.interactable = true;
        if (showButtonImage != null)
        {
            showButtonImage.raycastTarget = true;
        }
        UpdateAllowRepeatedShowing();

        if (ValidateSlideOut() && GetAllowRepeatedShowing())
        {
            HandleShowMeButton();
            animator.SetTrigger("Slide");
            Invoke("SlideIn", showRecommendedMissionDuration);
            // Speed-up and free-complete banners are shown once; UpdateAllowRepeatedShowing
            // reopens the gate when the button state changes.
            if (GetButtonType() == MissionUtils.ShowMeButtonType.SpeedUp
                || GetButtonType() == MissionUtils.ShowMeButtonType.FreeComplete)
            {
                SetAllowRepeatedShowing(false);
            }
        }
        else
        {
            Invoke("SlideOut", checkValidationTime);
        }
    }

    /// <summary>
    /// Checks run in this order: pending alliance help requests, then an open plot panel, then the
    /// base checks for a current objective and the City HUD state.
    /// </summary>
    protected override bool ValidateSlideOut()
    {
        if (HasAssistanceRequests())
        {
            return false;
        }

        if (UIController.GetUIController().mainHudPanel.GetCurrentHUD().plotPanel.gameObject.activeSelf)
        {
            return false;
        }

        return base.ValidateSlideOut();
    }

    private bool IsBannerHidden()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsTag("idle_invisible");
    }

    protected override void SetCurrentObjective(NewPriorityObjective priorityObjective)
    {
        base.SetCurrentObjective(priorityObjective);
        // The button is shown or hidden as soon as an objective is chosen, before any slide.
        showMeButton.gameObject.SetActive(MissionUtils.CanShowHelpButton(currentObjective.GetObjective(), priorityObjective.level));
    }

    /// <summary>
    /// Deactivates the label's parent object, but only when a player with a controller exists.
    /// </summary>
    protected override void OnNoObjectiveFound()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || player.Controller == null)
        {
            return;
        }

        // Hide the banner when no objective is found
        recommendedMissionLabel.gameObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false when the player has no alliance or no alliance data; otherwise asks the
    /// alliance whether it holds help requests for this player.
    /// </summary>
    private bool HasAssistanceRequests()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
        {
            return false;
        }

        Alliance alliance = player.NetworkAlliance;
        if (alliance == null)
        {
            return false;
        }

        return alliance.HasHelpRequests(player);
    }

    /// <summary>
    /// Removes the network event subscription made in OnStart.
    /// </summary>
    public void OnDestroy()
    {
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null)
        {
            gameSession.NetworkEventHandler.NetworkEvents -= OnNetworkEvents;
        }
    }
}
