/*
 * Shows how many timers do not fit in the timer panel, and toggles the main HUD's timer panel when
 * clicked.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimerOverflowPanel : MonoBehaviour
{
    [Translate("+{0} More...", false)]
    private static readonly string overflowTag = "timer_overflow_indication";

    public Text overflowText = null;

    public void SetText(Int32 overflowCount)
    {
        // The localized entry's {0} placeholder receives the count. For example, 2 hidden timers
        // fill {0} with 2.
        overflowText.text = string.Format(LanguageContext.GetScriptLanguageEntry(overflowTag, null), overflowCount);
    }

    public void OnOverflowClick()
    {
        UIController controller = UIController.GetUIController();
        if (controller != null)
        {
            controller.mainHudPanel.ToggleTimerPanel();
        }
    }
}
