/*
 * Shows the player's bonus daily reward, its currency amount and which day of a fourteen-day run
 * it is, and offers a collect button. Init reads the reward mold named by the player, then either
 * shows the panel at once or, when another activity is on screen, waits for the activity stack to
 * empty before opening it.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MeltaTro.Scene;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity.Panel;

public class DailyShardBoosterRewardPanel : WindowPanel
{
    public UnityEngine.UI.Text dayText;
    public Text valueText;

    /// <summary>
    /// Length of the run, and the length of a day in seconds, used to turn the remaining time into
    /// a day number.
    /// </summary>
    public static int FOURTEEN_DAY = 14;
    public static long SECONDS_PER_DAY = 86400;

    public DailyShardBoosterRewardPanel()
    {
    }

    public void Init() {
        //get bonus  daily reward mold id
        Player player = Player.GetCurrentPlayer();

        RewardMold bonusDailyLoginReward = MoldManager.Get().GetMold<RewardMold>(player.BonusDailyReward);
        if (bonusDailyLoginReward == null) {
            LogUtils.LogError("Reward mold: " + player.BonusDailyReward + " could not be found!");
            return;
        }

        Reward conversionReward = (Reward)bonusDailyLoginReward;

        if(conversionReward.GetCurrencies() == null || conversionReward.GetCurrencies().Count == 0)
        {
            LogUtils.LogError("Reward mold: " + player.BonusDailyReward + " has no currency to add!");
            return;
        }

        // Only the first currency of the reward is displayed.
        Currency virtualPremiumResource = conversionReward.GetCurrencies()[0];

        valueText.text = CostUtils.LargeValueFormat(virtualPremiumResource.Quantity);

        long timeLeft = player.BonusDailyExpireTime - TimerManager.GetServerTimeSeconds();

        // Integer division counts whole days left. For example, 5 days 1 hour (435600 s) gives 5,
        // so the label reads day 14 - 5 = 9 of 14.
        int currentDay = Mathf.FloorToInt(timeLeft / DailyShardBoosterRewardPanel.SECONDS_PER_DAY);

        int days = DailyShardBoosterRewardPanel.FOURTEEN_DAY - currentDay;

        dayText.text = LanguageContext.GetScriptLanguageEntry(DailyRewardGuidePanel.dayCapital) + " " + days + " / " + FOURTEEN_DAY;

        ShowPanel();
    }

    /// <summary>
    /// When an activity is open, the panel subscribes to LastActivityEnded instead of showing, so
    /// it does not interrupt the current screen.
    /// </summary>
    public void ShowPanel()
    {
        if (ActivityManager.HasActivity())
        {
            ActivityManager am = ActivityManager.GetActivityManager();
            am.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            ActivityManager.Show(this);
        }
    }

    /// <summary>
    /// Runs on each end event until no activity remains, then opens the panel and unsubscribes, so
    /// it acts only once.
    /// </summary>
    public void OnActivityEnded(IActivity source)
    {
        if (ActivityManager.HasActivity())
        {
            return;
        }

        ActivityManager.NewActivity(this);

        ActivityManager am = ActivityManager.GetActivityManager();
        am.LastActivityEnded -= OnActivityEnded;
    }

    /// <summary>
    /// Runs the collect task and closes the panel without waiting for a result.
    /// </summary>
    public void OnCollectClick() {
        CollectDailyBonusRewardTask collectDailyBonusRewardTask = new CollectDailyBonusRewardTask();
        collectDailyBonusRewardTask.Execute();

        ActivityManager.Back();
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
