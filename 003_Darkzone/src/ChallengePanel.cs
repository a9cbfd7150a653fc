/*
 * Window with three tabs for past, current and future challenges, plus two static helpers that
 * turn a challenge's start or end time into a localized countdown string. OnEnable attaches the
 * tab and close listeners and OnDisable detaches the same delegates, so the two must stay paired.
 * Selecting a tab goes through OnTabClick, which marks one tab button as selected and activates
 * only the matching content panel. The countdown helpers are static, so other code, such as the
 * HUD panel that refreshes them every second, can call them without an instance.
 */
using System;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;

using MeltaTro.Data;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChallengePanel : WindowPanel
{
    public enum ChallengeTab
    {
        PastChallenge,
        CurrentChallenge,
        FutureChallenge
    }

    public Button closeButton;
    public StandardTab pastChallengesButton;
    public StandardTab currentChallengesButton;
    public StandardTab futureChallengesButton;
    public PanelPastChallenge pastChallengePanel;
    public PanelCurrentChallenge currentChallengePanel;
    public PanelFutureChallenge futureChallengePanel;
    private Challenge futureChallenge;

    /// <summary>
    /// The lambdas are kept in fields because RemoveListener removes only the same delegate that
    /// was added; a new lambda written in OnDisable would match nothing.
    /// </summary>
    private UnityAction pastTabClickAction;
    private UnityAction currentTabClickAction;
    private UnityAction futureTabClickAction;

    public void OnEnable()
    {
        if (pastChallengePanel != null)
        {
            pastTabClickAction = () =>
            {
                OnTabClick(ChallengeTab.PastChallenge);
            };
            pastChallengesButton.GetButton().onClick.AddListener(pastTabClickAction);
        }

        if (currentChallengesButton != null)
        {
            currentTabClickAction = () =>
            {
                OnTabClick(ChallengeTab.CurrentChallenge);
            };
            currentChallengesButton.GetButton().onClick.AddListener(currentTabClickAction);
        }

        if (futureChallengesButton != null)
        {
            futureTabClickAction = () =>
            {
                OnTabClick(ChallengeTab.FutureChallenge);
            };
            futureChallengesButton.GetButton().onClick.AddListener(futureTabClickAction);
        }
        // Sets the current tab to the current event card if the future tab isn't setup already
        if (!futureChallengePanel.gameObject.activeInHierarchy && !pastChallengePanel.gameObject.activeInHierarchy)
        {
            OnTabClick(ChallengeTab.CurrentChallenge);
        }

        // Paired with RemoveListener in OnDisable, so re-enabling the window does not stack
        // duplicate close handlers.
        closeButton.onClick.AddListener(OnCloseButtonClick);
        // Refreshes the past-challenge text each time the window becomes enabled.
        pastChallengePanel.PopulatePreviousChallengeText();
    }

    /// <summary>
    /// Detaches the delegates stored in OnEnable. The null checks mirror those in OnEnable, so only
    /// listeners that were added are removed.
    /// </summary>
    public void OnDisable()
    {
        if (pastChallengePanel != null)
        {
            pastChallengesButton.GetButton().onClick.RemoveListener(pastTabClickAction);
        }

        if (currentChallengesButton != null)
        {
            currentChallengesButton.GetButton().onClick.RemoveListener(currentTabClickAction);
        }

        if (futureChallengesButton != null)
        {
            futureChallengesButton.GetButton().onClick.RemoveListener(futureTabClickAction);
        }
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    /// <summary>
    /// Formats the time until the challenge starts, measured against server time, choosing one of
    /// four layouts by the size of the gap. Example: 90061 s is 1 day 1 h 1 m 1 s. It reads as 1
    /// day, 01 hours, 01 minutes, with each localized short suffix appended directly after its
    /// number; seconds are dropped in the days layout.
    /// </summary>
    public static string GetChallengeStartTime(Challenge challenge)
    {
        long timeDiff = challenge.StartTime - TimerManager.GetServerTimeSeconds();

        // TimeSpan splits the second count into the days, hours, minutes and seconds used by the
        // branches below.
        TimeSpan timeSpan = TimeSpan.FromSeconds(timeDiff);

        string timeRemaining = string.Empty;
        if (timeSpan.Days >= 1)
        {
            string days = LanguageContext.GetScriptLanguageEntry("days_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            timeRemaining = string.Format("{0:D" + 1 + "}" + days + " {1:D" + 2 + "}" + hours + " {2:D" + 2 + "}" + minutes, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
        }
        else if (timeSpan.Hours + timeSpan.Days * 24 > 9)
        {
            // Reached only when Days is 0, so the hour total is just Hours. For 10 to 23 hours,
            // such as 36000 s, hours are padded to two digits and seconds are shown: 10, 00, 00.
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            timeRemaining = string.Format("{0:D" + 2 + "}" + hours + " {1:D" + 2 + "}" + minutes + " {2:D" + 2 + "}" + seconds, timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
        }
        else if (timeSpan.Hours + timeSpan.Days * 24 > 0)
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            // One to nine hours uses a single-digit hour field; 3661 s gives hours 1, minutes 01,
            // seconds 01.
            timeRemaining = string.Format("{0:D" + 1 + "}" + hours + " {1:D" + 2 + "}" + minutes + " {2:D" + 2 + "}" + seconds, timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            // Under one hour only minutes and seconds remain; 125 s gives 02 and 05.
            timeRemaining = string.Format("{0:D" + 2 + "}" + minutes + " {1:D" + 2 + "}" + seconds, timeSpan.Minutes, timeSpan.Seconds);
        }

        return timeRemaining;
    }

    /// <summary>
    /// Uses the same four layouts as GetChallengeStartTime, applied to the time left until the
    /// challenge ends. Keeping the two in step keeps the start and end countdowns formatted alike.
    /// </summary>
    public static string GetChallengeTimeRemaining(Challenge challenge)
    {
        long timeDiff = challenge.EndTime - TimerManager.GetServerTimeSeconds();

        TimeSpan timeSpan = TimeSpan.FromSeconds(timeDiff);

        string timeRemaining = string.Empty;
        if (timeSpan.Days >= 1)
        {
            string days = LanguageContext.GetScriptLanguageEntry("days_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            timeRemaining = string.Format("{0:D" + 1 + "}" + days + " {1:D" + 2 + "}" + hours + " {2:D" + 2 + "}" + minutes, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
        }
        else if (timeSpan.Hours + timeSpan.Days * 24 > 9)
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            timeRemaining = string.Format("{0:D" + 2 + "}" + hours + " {1:D" + 2 + "}" + minutes + " {2:D" + 2 + "}" + seconds, timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
        }
        else if (timeSpan.Hours + timeSpan.Days * 24 > 0)
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            timeRemaining = string.Format("{0:D" + 1 + "}" + hours + " {1:D" + 2 + "}" + minutes + " {2:D" + 2 + "}" + seconds, timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
            timeRemaining = string.Format("{0:D" + 2 + "}" + minutes + " {1:D" + 2 + "}" + seconds, timeSpan.Minutes, timeSpan.Seconds);
        }

        return timeRemaining;
    }

    /// <summary>
    /// Each tab button's Init receives whether it is the selected one, and each content panel is
    /// active only for its own tab, so exactly one panel is shown after the call.
    /// </summary>
    public void OnTabClick(ChallengeTab tabType)
    {
        pastChallengesButton.Init(tabType == ChallengeTab.PastChallenge);
        currentChallengesButton.Init(tabType == ChallengeTab.CurrentChallenge);
        futureChallengesButton.Init(tabType == ChallengeTab.FutureChallenge);
        
        pastChallengePanel.gameObject.SetActive(tabType == ChallengeTab.PastChallenge);
        currentChallengePanel.gameObject.SetActive(tabType == ChallengeTab.CurrentChallenge);
        futureChallengePanel.gameObject.SetActive(tabType == ChallengeTab.FutureChallenge);
    }

    public void OpenChallengePanel()
    {
        // Opened as a new activity, without the opening animation.
        ActivityManager.NewActivity(gameObject.GetComponent<ChallengePanel>(), false);
    }

    /// <summary>
    /// Closes through the activity manager, matching how OpenChallengePanel opens the window as a
    /// new activity.
    /// </summary>
    private void OnCloseButtonClick()
    {
        ActivityManager.Close();
    }

    #region IMountedPanel
    public override bool BlockInput()
    {
        return false;
    }
    #endregion
}
