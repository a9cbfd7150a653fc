/*
 * Shows the ReturningMovingPlayer HUD panel when the player's city is placed in the realm again
 * after a non-initial placement. The constructor subscribes to city events. If the HUD is already
 * AboveGround, the panel is initialised and shown at once. Otherwise the watcher waits for the
 * next HUD state change and shows it then.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using BelsaNex;

public class ReturningWatcher
{
    /*
     * MainHudPanel is deactivated during movement; thus, the Panel isn't set as visible until hud controller deactivates ALL hud panels. Manually activating this panel because a city return is forthcoming.
     */

    public ReturningWatcher()
    {
        Player player = Player.GetCurrentPlayer();
        PlayerEvents.Get().CityEvent += OnCityEvent;
    }

    private void OnCityEvent(object sender, EventArgs e)
    {

        // This is a direct cast, so any event args other than CityEventArgs throw
        // InvalidCastException.
        CityEventArgs ge = (CityEventArgs)e;
        if (ge.EventType == CityEventType.CityPlacedInRealm)
        {
            if (ge.InitialPlacement == false)
            {
                WaitForActiveHudState();
            }
        }
    }

    private void WaitForActiveHudState()
    {
        HudStateManager manager = HudStateManager.Get();
        // With no HudStateManager, nothing is shown and nothing waits.
        if (manager != null)
        {
            if (manager.State == HudState.AboveGround)
            {
                UIController uiController = UIController.GetUIController();
                ReturningMovingPlayer player = uiController.mainHudPanel.returningMovingPlayer;
                player.Init(ReturningMovingPlayer.PlacementType.Returning);
                ActivityManager.Show(player, PanelType.Hud, false);
            }
            else
            {
                manager.OnStateChanged += OnWorldMapTransitionComplete;
            }
        }
    }

    /// <summary>
    /// Runs on the first state change after subscribing, whatever the new state, then unsubscribes
    /// so the panel is shown once per wait.
    /// </summary>
    void OnWorldMapTransitionComplete(HudState state)
    {
        UIController uiController = UIController.GetUIController();
        ReturningMovingPlayer player = uiController.mainHudPanel.returningMovingPlayer;
        player.Init(ReturningMovingPlayer.PlacementType.Returning);
        ActivityManager.Show(player, PanelType.Hud, false);

        HudStateManager manager = HudStateManager.Get();
        manager.OnStateChanged -= OnWorldMapTransitionComplete;
    }
}
