using UnityEngine;
using System;
using BelsaNex.ClientUnity;
using MeltaTro.Data;
using System.Linq;

/// <summary>
/// A recommended-mission banner that slides out on a timer and back in, driven by animator state
/// tags.
/// </summary>
public class MissionsHUDRecommendedSlider : RecommendedMissionBase
{
    protected override void OnStart()
    {
        if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC)
        {
            // Destroy takes effect at the end of the frame, so the subscription below still runs
            // on PC.
            Destroy(gameObject);
        }
        
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.SceneInitEvent += new System.EventHandler(SceneInit);
        }
    }

    void OnEnable()
    {
        Invoke("SlideOut", initialBannerTime);
    }

    void OnDisable()
    {
        CancelInvoke("SlideIn");
        CancelInvoke("SlideOut");
        CancelInvoke("HandleObjectiveEvent");
    }
    
    
    private void SlideOut()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null || uiController.tutorialController == null || uiController.tutorialController.IsTutorialInProgress())
        {
            // During a tutorial, or before the UI is ready, it tries again after
            // initialBannerTime.
            Invoke("SlideOut", initialBannerTime);
            return;
        }

        if (currentObjective == null)
        {
            return;
        }

        UpdateAllowRepeatedShowing();

        if (ValidateSlideOut() && GetAllowRepeatedShowing())
        {
            FindRecommendedObjective();
            HandleShowMeButton();
            animator.SetTrigger("Slide");
            Invoke("SlideIn", showRecommendedMissionDuration);

            // Speed-up and free-complete suggestions are shown only once until repeated showing is
            // allowed again.
            if (GetButtonType() == MissionUtils.ShowMeButtonType.SpeedUp || GetButtonType() == MissionUtils.ShowMeButtonType.FreeComplete)
            {
                SetAllowRepeatedShowing(false);
            }
        }
    }
    
    protected override void HandleObjectiveEvent()
    {

        base.HandleObjectiveEvent ();

        // If the banner is not hidden, it is slid in first and this handler runs again once that
        // finishes.
        if(!IsBannerHidden())
        {
            SlideIn("HandleObjectiveEvent");
            return;
        }

        //find the recommended objective now for the case that an objective level has become complete
        //and we can resume the cycling
        FindRecommendedObjective ();

        //do nothing if there is no currenlty displayed recommended mission
        //or if the missions complete
        if (currentObjective == null || currentObjective.IsComplete ())
        {
            return;
        }

        //we only want to slide out if we have one of these design constraints met
        //either the banner is currently hidden or we are not already sliding out
        var currentState = animator.GetCurrentAnimatorStateInfo(0);
        // A banner that is already sliding is left alone; otherwise pending timers are cancelled
        // so only one SlideOut is queued.
        if (!currentState.IsTag("slide_out") &&
            !currentState.IsTag("slide_in"))
        {
            CancelInvoke();
            SlideOut();
        }
    }

    private bool IsBannerHidden()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsTag("idle_in");
    }

    private void SlideIn() 
    {
        SlideIn("SlideIn");
    }

    /// <summary>
    /// The method name is passed so the caller runs again after the current animation clip ends.
    /// That clip is found by name, and First throws if the name does not exist.
    /// </summary>
    private void SlideIn(string returningMethodName)
    {
        var clips = animator.runtimeAnimatorController.animationClips;
        var currentState = animator.GetCurrentAnimatorStateInfo(0);

        if (currentState.IsTag("slide_out"))
        {
            //still sliding out
            var clip = clips.First(x => x.name.Equals("Recommended Mission Slide Out"));
            var delay = clip.length;
            Invoke(returningMethodName, delay);
        }
        else if (currentState.IsTag("slide_in"))
        {
            //still sliding in
            var clip = clips.First(x => x.name.Equals("Recommended Mission Slide In"));
            var delay = clip.length;
            Invoke(returningMethodName, delay);
        }
        else if (currentState.IsTag("idle_out"))
        {
            //finished sliding out, we need to slide in

            var clip = clips.First(x => x.name.Equals("Recommended Mission Slide In"));
            var delay = clip.length;

            animator.SetTrigger("Slide");
            Invoke(returningMethodName, delay);
        }
        else if (ValidateSlideOut ())
        {
            Invoke("SlideOut", bannerTime);
        }
    }
}
