/*
 * Shows a countdown for a title that is still locked. Init stores the title's grant time and
 * localized name, then starts RefreshTimer once per second. RefreshTimer adds the lock duration
 * read in Start to the grant time and subtracts server time, then updates the slider and label,
 * and it hides the popup through OnCloseClick once nothing is left.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using Scripts.UI.Wonder;
using UnityEngine;
using UnityEngine.UI;

public class CooldownTitlePopup : MonoBehaviour
{
    public Text titleName;
    public Slider progressBar;
    public Text timerLabel;

    private long grantedTime;
    private long lockTime;

    // Use this for initialization
    void Start()
    {
        lockTime = WonderUtils.GetTitleLockTime();
    }

    public void Init(Title title)
    {
        grantedTime = title.GrantedTime;
        titleName.text = LanguageContext.GetServerLanguageEntry(title.Name);

        // The guard stops a second Init on the same popup from stacking another repeating call.
        if (!IsInvoking("RefreshTimer"))
        {
            InvokeRepeating("RefreshTimer", 0f, 1f);
        }
    }

    public void RefreshTimer()
    {
        // For example, granted 1000, lock 3600 and server time 2000 give 2600 seconds left; at 0
        // or below the popup closes instead.
        long timeRemaining = grantedTime + lockTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
        if (timeRemaining <= 0)
        {
            OnCloseClick();
            return;
        }

        progressBar.value = UnityUtils.UpdateProgressSlider(lockTime, timeRemaining);
        timerLabel.text = TimeUtils.GetTimeDurationText(timeRemaining);
    }

    public void OnCloseClick()
    {
        if (IsInvoking("RefreshTimer"))
        {
            CancelInvoke("RefreshTimer");
        }

        gameObject.SetActive(false);
    }
}
