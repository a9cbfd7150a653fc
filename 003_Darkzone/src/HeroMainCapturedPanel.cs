/*
 * Shows the countdown until a captured hero is released, and a button that moves the world map to
 * the hero. Init picks the hero, configures the locate button from the player's hero location, and
 * starts a once-per-second timer refresh that OnDisable cancels. Clicking the button switches the
 * HUD to the world view if needed. It then either snaps to the hero's march, or runs a
 * HeroFindCapturedTask and zooms to the first reported location when its RequestReceivedEvent
 * fires.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using MeltaTro.UI;


public class HeroMainCapturedPanel : MonoBehaviour
{
    public Button locateButton;

    public Slider releaseTimeSlider;
    public Text releaseTimer;

    /// <summary>
    /// Full capture length in seconds (2 × 24 × 60 × 60 = 172800), used as the slider's total.
    /// </summary>
    private int captureTime = 2 * 24 * 60 * 60;

    private Hero theHero;

    private void OnDisable()
    {
        if(this.IsInvoking(nameof(RefreshReleaseTimer)))
            this.CancelInvoke(nameof(RefreshReleaseTimer));
    }

    public void Init(Hero hero)
    {
        // A null argument falls back to the current player's hero captured by an enemy.
        theHero = hero == null ? Player.GetCurrentPlayer().GetHeroCapturedByEnemy() : hero;

        UpdateGoToPanel(Player.GetCurrentPlayer());

        // Prevents a second repeating refresh from starting when Init is called again while one is
        // running.
        if(!this.IsInvoking(nameof(RefreshReleaseTimer)))
            this.InvokeRepeating(nameof(RefreshReleaseTimer), 0.0f, 1.0f);
    }

    private void RefreshReleaseTimer()
    {
        if(theHero == null)
            return;

        // For example, a ReturnTime of 1000 and a server time of 400 leave 600 seconds.
        long remainingSeconds = theHero.ReturnTime - TimerManager.GetServerTimeSeconds();

        // Once time has run out the repeat stops, but this last call still writes the text and
        // slider.
        if(remainingSeconds <= 0 && this.IsInvoking(nameof(RefreshReleaseTimer)))
            this.CancelInvoke(nameof(RefreshReleaseTimer));

        releaseTimer.text = TimeUtils.GetTimeDurationText(remainingSeconds);

        releaseTimeSlider.value = UnityUtils.UpdateProgressSlider(captureTime, remainingSeconds);
    }

    private void UpdateGoToPanel(Player player)
    {
        HeroLocationType locationType = player.GetHeroLocation();

        switch(locationType)
        {
            case HeroLocationType.March:
                // Remove before add, so repeated Init calls leave a single listener.
                locateButton.onClick.RemoveListener(GoToOnClick);
                locateButton.onClick.AddListener(GoToOnClick);
                locateButton.gameObject.SetActive(true);
            break;

            case HeroLocationType.Captured:
                locateButton.onClick.RemoveListener(GoToOnClick);
                locateButton.onClick.AddListener(GoToOnClick);
                locateButton.gameObject.SetActive(true);
            break;   

            default:
                locateButton.onClick.RemoveListener(GoToOnClick);
                locateButton.gameObject.SetActive(false);
            break;
        }
    }

    private void GoToOnClick()
    {
        HudStateManager hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
        Player player = Player.GetCurrentPlayer();
        HeroLocationType locationType = player.GetHeroLocation();

        // Outside the world view, switch to it and finish the move in a state-change handler; the
        // handlers ignore states other than World and unsubscribe on the first World change.
        if(hudStateManager != null && hudStateManager.State != HudState.World)
        {
            hudStateManager.ShowWorld(false);

            switch(locationType)
            {
                case HeroLocationType.March:
                    hudStateManager.OnStateChanged += GoToMarch;
                break;

                case HeroLocationType.Captured:
                    hudStateManager.OnStateChanged += GoToCaptureCity;
                break;
            }
        }
        else
        {
            // Already in the world view: move at once, then call ActivityManager.Close(true).
            switch(locationType)
            {
                case HeroLocationType.March:
                    GoToMarch(HudState.World);
                break;

                case HeroLocationType.Captured:
                    GoToCaptureCity(HudState.World);
                break;
            }

            ActivityManager.Close(true);
        }
    }

    private void GoToMarch(HudState state)
    {
        HudStateManager hudStateManager = HudStateManager.Get();
        if(hudStateManager == null || state != HudState.World) return;

        hudStateManager.OnStateChanged -= GoToMarch;

        Player player = Player.GetCurrentPlayer();
        WorldMapController.Get().SnapToMarch(player.GetHeroMarch());
    }

    private void GoToCaptureCity(HudState state)
    {
        HudStateManager hudStateManager = HudStateManager.Get();
        if(hudStateManager == null || state != HudState.World) return;

        hudStateManager.OnStateChanged -= GoToCaptureCity;

        HeroFindCapturedTask task = new HeroFindCapturedTask();

        // The result handler is attached only when Execute returns true; otherwise the map does
        // not move.
        if(task.Execute())
        {
            task.RequestReceivedEvent += OnCapturedHeroFound;
        }
    }

    private void OnCapturedHeroFound(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();

        List<CapturedHeroes> capturedHeroes = player.NetworkCapturedHeroes;

        // Only the first captured-hero entry is used; a null or empty list leaves the map where it
        // is.
        if(capturedHeroes != null && capturedHeroes.Count != 0)
        {
            CapturedHeroes heroCapturedLocation = capturedHeroes[0];

            WorldMapController mapController = WorldSelectionController.GetSelectionController().controller;

            mapController.ZoomToLocation(heroCapturedLocation.X, heroCapturedLocation.Y);
        }
    }
}
