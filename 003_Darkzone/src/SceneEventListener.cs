/*
 * Listens to player alliance and city events between Enable and Disable, and reacts in two ways.
 * When the player is kicked from an alliance, it shows a localized notification. When a city is
 * placed in the realm other than at initial placement, it shows the returning-player panel. If the
 * HUD is not on the world map at that moment, it waits for the next HUD state change, shows the
 * panel then, and unsubscribes.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.UI;

public class SceneEventListener
{
    /// <summary>
    /// Localization keys; the Translate attribute carries the English text, and
    /// GetScriptLanguageEntry resolves the key when the notification is shown.
    /// </summary>
    [Translate("Alliance Kick", false)] public const string allianceKickTitle =
        "alliance_notification_kick_title";

    [Translate("You have been kicked by your alliance", false)] public const string
        allianceKickMessage = "alliance_notification_kick_message";

    /// <summary>
    /// Delegate subscriptions stack, so calling Enable twice adds each handler twice and the
    /// notification would show twice; each Disable removes one subscription. Both methods do
    /// nothing when PlayerEvents.Get() returns null.
    /// </summary>
    public void Enable()
    {
        var playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.AllianceEvent += OnAllianceEvent;
            playerEvents.CityEvent += OnCityEvent;
        }
    }

    public void Disable()
    {
        var playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.AllianceEvent -= OnAllianceEvent;
            playerEvents.CityEvent -= OnCityEvent;
        }
    }

    private void OnCityEvent(object sender, EventArgs e)
    {
        // Direct cast: the city event is expected to carry CityEventArgs, and any other argument
        // type throws InvalidCastException.
        var cityEvent = (CityEventArgs) e;
        // The first placement of a city is ignored; only later placements count as a returning or
        // moving player.
        if (cityEvent.EventType == CityEventType.CityPlacedInRealm &&
            !cityEvent.InitialPlacement)
        {
            var hudSTate = HudStateManager.Get();
            if (hudSTate != null)
            {
                if (hudSTate.State == HudState.WORLD_MAP)
                {
                    var uiController = UIController.GetUIController();
                    var returningPlayerPanel = uiController.mainHudPanel.returningMovingPlayer;
                    returningPlayerPanel.Init(ReturningMovingPlayer.PlacementType.Returning);
                    ActivityManager.Show(returningPlayerPanel);
                }
                else
                {
                    // Deferred path: the handler runs on the next state change of any kind, since
                    // it does not inspect the new state.
                    hudSTate.OnStateChanged += OnWorldMapTransitionComplete;
                }
            }
        }
    }

    /// <summary>
    /// Shows the same returning-player panel as the immediate path, then removes itself so it fires
    /// only once per subscription.
    /// </summary>
    private void OnWorldMapTransitionComplete(HudState state)
    {
        var uiController = UIController.GetUIController();
        var returningPlayerPanel = uiController.mainHudPanel.returningMovingPlayer;
        returningPlayerPanel.Init(ReturningMovingPlayer.PlacementType.Returning);
        ActivityManager.Show(returningPlayerPanel);
        var hudState = HudStateManager.Get();
        hudState.OnStateChanged -= OnWorldMapTransitionComplete;
    }

    private void OnAllianceEvent(object sender, EventArgs e)
    {
        var allianceEvent = (AllianceEventArgs) e;
        // Only Kicked alliance events produce output; all other alliance event types are ignored.
        if (allianceEvent.EventType == AllianceEventType.Kicked)
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(allianceKickTitle),
                LanguageContext.GetScriptLanguageEntry(allianceKickMessage));
        }
    }
}
