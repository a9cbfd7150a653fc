/*
 * Shows a one-time summary of attacks on the current player's facility that arrived after their
 * last session ended and are still unread. Display filters the player's notifications, resets and
 * totals the counters (attack count, city damage, defender deaths, and lost currencies merged by
 * subtype), fills the UI, and then either shows the panel at once or waits for the activity stack
 * to empty. The four private counters are shared state between ResetValues, CalculateValues and
 * UpdatePanel, so these must run in that order on each Display. The buttons either close the panel
 * or replace it with the notifications panel set to unread hostile notifications.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackReportPanel : WindowPanel
{
    /// <summary>
    /// Per-subtype totals; after CalculateValues it holds at most one entry for each currency
    /// subtype.
    /// </summary>
    private List<Currency> resourcesLost = new List<Currency>();
    private long troopsLost;
    private long cityDamage;
    private int numberOfAttacks;

    public Text troopsLostValue;
    public Text cityDamageValue;

    public Text message;
    public Button viewReportsButton;

    public Transform currencyContainer;
    public Text nothingLostLabel;

    public GameObject currencyPrefab;

    /// <summary>
    /// Localization key whose text takes the bolded, highlighted attack count as {0}.
    /// </summary>
    [Translate("While you were away, your facility was attacked {0} time(s)!")]
    public const string facilityAttacked = "attack_report_city_attacked";

    public void Display()
    {
        // The filter can return null or an empty list, and the check below stops on both.
        List<AttackedNotification> validNotifications = GetUnreadOfflineAttackedNotifications();

        //only show attack panel if there are valid offline notifications
        if (validNotifications == null || validNotifications.Count <= 0)
        {
            return;
        }

        // The counters keep their values between calls, so they are zeroed before summing again.
        ResetValues();

        CalculateValues(validNotifications);

        UpdatePanel();

        //if there isn't an activity currently running, show this right away, otherwise its deferred until no activity
        if (ActivityManager.HasActivity())
        {
            ActivityManager activityManager = ActivityManager.GetActivityManager();
            // OnActivityEnded removes this subscription itself once it has shown the panel.
            activityManager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            ActivityManager.Show(this, true);
        }

    }

    /// <summary>
    /// Runs whenever the last activity ends. It waits again if another activity has started
    /// meanwhile, and skips if the component has been destroyed, since Unity's overloaded == makes
    /// a destroyed object compare equal to null.
    /// </summary>
    public void OnActivityEnded(IActivity source)
    {
        if (ActivityManager.HasActivity() || this == null)
        {
            return;
        }

        ActivityManager.NewActivity(this, true);

        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.LastActivityEnded -= OnActivityEnded;
    }

    private void UpdatePanel()
    {

        // With 3 attacks, the text becomes a bold "3" wrapped in highlight colour tags, which
        // fills {0} of the localized message.
        string value = "<b>" + TextUtils.AddColorTags(numberOfAttacks.ToString(), TextUtils.highlightedHex) + "</b>";
        message.text = string.Format(LanguageContext.GetScriptLanguageEntry(facilityAttacked), value);

        troopsLostValue.text = CostUtils.LargeValueFormat(troopsLost);
        // A total of zero shows a localized not-available entry instead of a formatted 0.
        cityDamageValue.text = cityDamage != 0 ? CostUtils.LargeValueFormat(cityDamage) : LanguageContext.GetScriptLanguageEntry("notavailabe_rank");

        if (resourcesLost == null || resourcesLost.Count == 0)
        {
            nothingLostLabel.gameObject.SetActive(true);
        }
        else
        {
            foreach (Currency currency in resourcesLost)
            {
                GameObject currencyObject = Instantiate(currencyPrefab);

                CurrencyRewardPanel rewardPanel = currencyObject.GetComponent<CurrencyRewardPanel>();
                rewardPanel.SetReward(currency);
                currencyObject.transform.SetParent(currencyContainer);
            }
        }
    }

    /// <summary>
    /// Merges currencies by subtype. If two notifications each report 100 of the same subtype, the
    /// first Currency object is stored and then has 100 added to it, giving one row showing 200.
    /// </summary>
    private void CalculateValues(List<AttackedNotification> validNotifications)
    {
        MarchArmy defeatedMarchArmy = new MarchArmy();
        foreach (AttackedNotification notification in validNotifications)
        {
            numberOfAttacks++;
            // cityDamage is nullable; a null value adds nothing rather than failing the cast.
            if (notification.cityDamage != null)
            {
                cityDamage += (long)notification.cityDamage;
            }

            // Troop losses are the total deaths on the defender side of each combat result.
            defeatedMarchArmy = notification.combatResult.defender;
            if (defeatedMarchArmy != null)
            {
                troopsLost += defeatedMarchArmy.GetTotalDeaths();
            }

            foreach (Currency loopCurrency in notification.currencies)
            {
                int index = resourcesLost.FindIndex(x => x.Subtype.Equals(loopCurrency.Subtype));
                if (index == -1)
                {
                    resourcesLost.Add(loopCurrency);
                }
                else
                {
                    resourcesLost[index].Add(loopCurrency.Quantity);
                }
            }
        }
    }

    /// <summary>
    /// A notification qualifies only when it is unread, its source is Attacked, it was sent after
    /// the player's last session end timestamp, and its defender side contains the current player.
    /// The result is null when no notification passes the first three tests, and an empty list when
    /// some pass but none include the player.
    /// </summary>
    private List<AttackedNotification> GetUnreadOfflineAttackedNotifications()
    {
        Player player = Player.GetCurrentPlayer();

        List<BelsaNex.ClientUnity.Data.Notification> notifications = player.GetNotifications();

        List<AttackedNotification> validNotifications = null;

        foreach (BelsaNex.ClientUnity.Data.Notification notification in notifications)
        {
            NotificationSource source = EnumUtils.GetNotificationSource(notification.GetData("source"));

            if (!notification.Read && source == NotificationSource.Attacked && notification.SentTime > player._last_session_end_ts)
            {
                AttackedNotification attackNotification = new AttackedNotification(notification);
                if (validNotifications == null)
                {
                    validNotifications = new List<AttackedNotification>();
                }

                if (attackNotification.combatResult.defender.ContainsPlayer(player.UniqueId))
                {
                    validNotifications.Add(attackNotification);
                }
            }
        }

        return validNotifications;
    }

    public void ViewReportsOnClick()
    {
        // Closes this panel before opening the notifications panel with the unread hostile filter
        // switched on.
        ActivityManager.Close(false);
        UIController controller = UIController.GetUIController();
        NotificationsPanel notificationsPanel = controller.mainHudPanel.notificationsPanel;
        notificationsPanel.SetUnreadHostileNofications(true);
        ActivityManager.Show(notificationsPanel, true);
    }

    public void CloseOnClick()
    {
        ActivityManager.Close(true);
    }

    private void ResetValues()
    {
        resourcesLost.Clear();
        troopsLost = 0;
        cityDamage = 0;
        numberOfAttacks = 0;
    }

    public override bool BlockInput()
    {
        return true;
    }
}
