/*
 * Fills one row of the active-silo list from a WorldMapSilo: its coordinates, the silo name, who
 * holds or leads it, and, when a warhead can be launched, a countdown refreshed once per second.
 * Init must run first because it stores the silo that UpdateMissileCountdown and OnGoToClick read
 * later. The countdown is started with InvokeRepeating. It stops itself when the remaining time
 * reaches zero and shrinks the row back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class ActiveMissileSiloComponent : MonoBehaviour
{
    public Button goToButton;
    public Image nukeIcon;
    public Text coordinates;
    public Text allianceStatus;
    public Text leadingAllianceTag;
    public Text siloName;
    public GameObject warheadAvailableContainer;
    public Text warheadAvailable;
    public Text warheadAvailableTimer;
    public LayoutElement activeSiloLayoutElement;

    private WorldMapSilo theSilo;

    public void Init(WorldMapSilo silo)
    {
        theSilo = silo;

        goToButton.onClick.AddListener(OnGoToClick);
        coordinates.text = "[" + silo.X + ", " + silo.Y + "]";

        SiloType type = GameScene.Get().siloDescription.GetSiloNameFromCoords(silo.X, silo.Y);
        string siloDescription = GameScene.GetSiloDescription(type);

        siloName.text = siloDescription;

        // There are three cases. An active silo with a leading alliance shows "secured by", an
        // inactive one with a leader shows "leading alliance", and one with no leader shows a
        // dash. The tag is friendly-coloured when the leading alliance UID equals the current
        // player's alliance UID, and enemy-coloured otherwise.
        if (silo.IsActive() && silo.GetLeadingAllianceUid() > 0)
        {
            var color = silo.GetLeadingAllianceUid() == Player.GetCurrentPlayer().allianceUID.GetUniqueId() ? TextUtils.friendlyColor : TextUtils.enemyColor;
            allianceStatus.text = LanguageContext.GetScriptLanguageEntry("secured_by_text");
            leadingAllianceTag.text = "(" + silo.GetLeadingAllianceTag() + ")";
            leadingAllianceTag.color = color;

            if (silo.CanLaunchNuke())
            {
                nukeIcon.color = TextUtils.redOrangeColor;
                // The row grows to 180 to fit the warhead container; UpdateMissileCountdown sets
                // it back to 130 when the timer runs out.
                activeSiloLayoutElement.minHeight = 180;
                warheadAvailable.text = LanguageContext.GetScriptLanguageEntry("warhead_available_for_text");
                warheadAvailableContainer.SetActive(true);

                // The IsInvoking check keeps a second Init on the same row from starting a second
                // repeating countdown.
                if (theSilo != null && !IsInvoking("UpdateMissileCountdown"))
                {
                    InvokeRepeating("UpdateMissileCountdown", 0, 1);
                }
            }
            else
            {
                // Only the icon, status, name and coordinates are greyed; the tag keeps the
                // friendly or enemy colour set above.
                nukeIcon.color = TextUtils.inactiveColor;
                allianceStatus.color = TextUtils.inactiveColor;
                siloName.color = TextUtils.inactiveColor;
                coordinates.color = TextUtils.inactiveColor;

                ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, goToButton);
            }
        }
        else if (silo.GetLeadingAllianceUid() > 0)
        {
            nukeIcon.color = TextUtils.orangeColor;
            var color = silo.GetLeadingAllianceUid() == Player.GetCurrentPlayer().allianceUID.GetUniqueId() ? TextUtils.friendlyColor : TextUtils.enemyColor;
            allianceStatus.text = LanguageContext.GetScriptLanguageEntry("leading_alliance");
            leadingAllianceTag.text = "(" + silo.GetLeadingAllianceTag() + ")";
            leadingAllianceTag.color = color;
        }
        else
        {
            nukeIcon.color = TextUtils.orangeColor;
            leadingAllianceTag.text = "-";
            leadingAllianceTag.color = TextUtils.friendlyColor;
        }
    }

    private void UpdateMissileCountdown()
    {
        var time = theSilo.GetRemainingTime();

        // Time at zero or below ends the repeat and hides the warhead block, so the timer label
        // keeps its last value.
        if (time <= 0)
        {
            CancelInvoke("UpdateMissileCountdown");
            activeSiloLayoutElement.minHeight = 130;
            warheadAvailableContainer.SetActive(false);
        }
        else
        {
            var timeSpan = TimeSpan.FromSeconds(time);
            // Days are folded into the hour field so it can exceed 23: 90061 seconds is 1 day
            // 1:01:01 and shows as 25:01:01.
            warheadAvailableTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours + timeSpan.Days * 24,
                                                                               timeSpan.Minutes,
                                                                               timeSpan.Seconds);
        }
    }

    public void OnGoToClick()
    {
        // The activity is closed before zooming so the map at the silo's X, Y is what the player
        // sees.
        ActivityManager.Close(true);

        WorldMapController controller = WorldSelectionController.GetSelectionController().controller;
        controller.ZoomToLocation(theSilo.X, theSilo.Y);
    }
}
