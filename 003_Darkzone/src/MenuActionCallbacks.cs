/*
 * Menu actions for an alliance member: moving the camera to their city, or opening the march panel
 * to send resources or troops there. GoToMenuOption records the target id; if the target's home is
 * unknown it sends a player lookup and waits for the alliance-member update before zooming. From
 * the city HUD it first toggles the HUD and zooms when a state change reports the city state.
 * MarchMenuOption adds a step after zooming: it waits for realm grid data at the target city if
 * that data is not cached, then has its subclass open the march start panel with a delivery or
 * assist intent, and calls Stop. Both subclasses show that panel at once when no activity is open,
 * or otherwise after the last activity ends.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

internal class GoToMenuOption : MenuActionCallback
{
    public override void Start(Player player)
    {
        HudStateManager stateManager = HudStateManager.Get();
        if (stateManager != null)
        {
            // The id is stored before branching so RetrievePlayer can find the target later. It
            // stays unset when there is no HudStateManager.
            this.playerUID = player.UniqueId;
            if (stateManager.State == HudState.City)
            {
                // close current hud and zoom to player on open
                stateManager.Toggle();
                // In this branch the state-change handler is attached whether or not a lookup was
                // needed. The update handler is attached only when a lookup was actually sent.
                DoGoToPlayer(player, 
                    () =>
                    {
                        PlayerEvents.Get().PlayerUpdateEvent += OnPlayerUpdateEvent;
                        stateManager.OnStateChanged += OnWorldMapTransitionComplete;
                    }, () => { stateManager.OnStateChanged += OnWorldMapTransitionComplete; });
            }
            else
            {
                // just goto player
                DoGoToPlayer(player,
                    () =>
                    {
                        PlayerEvents.Get().PlayerUpdateEvent += OnPlayerUpdateEvent;
                        ActivityManager.Close();
                    },
                    () =>
                    {
                        GoToMemberCity();
                        ActivityManager.Close();
                    });
            }
        }
    }

    /// <summary>
    /// Runs taskExecutedAction only after a lookup has been sent for a player with no home. Runs
    /// hasHomeAction when the home is already known. Runs neither action when sending the lookup
    /// fails.
    /// </summary>
    private void DoGoToPlayer(Player player, Action taskExecutedAction, Action hasHomeAction)
    {
        if (player.GetHome() == null)
        {
            BaseTask retrieveTask = new PlayerLookupTask(player.UniqueId);
            if(retrieveTask.Execute())
            {
                // only continue if the player lookup is sent
                taskExecutedAction.Invoke();
            }
            else
            {
                LogUtils.LogWarning("Failed to lookupPlayer");
            }
        }
        else
        {
            hasHomeAction.Invoke();
        }
    }

    protected override void HandleAllianceMemberUpdate(PlayerUpdateEventArgs playerEvent)
    {
        // The update handler removes itself before zooming, so it acts only once.
        PlayerEvents.Get().PlayerUpdateEvent -= OnPlayerUpdateEvent;
        GoToMemberCity();
    }

    private void OnWorldMapTransitionComplete(HudState state)
    {
        HudStateManager stateManager = HudStateManager.Get();
        // Any other state keeps the handler attached, so it waits for the next change.
        if (stateManager == null || state != HudState.City)
        {
            return;
        }

        stateManager.OnStateChanged -= OnWorldMapTransitionComplete;
        GoToMemberCity();
    }

    private void GoToMemberCity()
    {
        Player target = RetrievePlayer();
        if (target == null)
        {
            return;
        }

        City homeCity = target.GetHome();
        if (homeCity == null)
        {
            LogUtils.LogWarning("HOME CITY IS NULL!");
        }
        else
        {
            ZoomToCity(target);
        }
    }

    protected virtual void ZoomToCity(Player targetPlayer)
    {
        City homeCity = targetPlayer.GetHome();
        WorldMapController gameMapController = WorldSelectionController.GetSelectionController().controller;
        gameMapController.ZoomToCity(homeCity);
    }

    public override void Stop()
    {
        // With the id reset, RetrievePlayer returns null, so any handler that still fires
        // afterwards stops early.
        this.playerUID = 0;

        // Unsub all
        PlayerEvents.Get().PlayerUpdateEvent -= OnPlayerUpdateEvent;
        HudStateManager stateManager = HudStateManager.Get();
        stateManager.OnStateChanged -= OnWorldMapTransitionComplete;
    }
}

internal abstract class MarchMenuOption : GoToMenuOption
{
    protected abstract void OpenMarchPanel(UIController controller, City city);

    /// <summary>
    /// Returns without doing anything when there is no session, realm controller, UI controller or
    /// march UI. When grid data is missing, GetCurrentGrid subscribes for it, and
    /// OnRealmDataUpdateEvent calls back into this method later.
    /// </summary>
    private void StartMarchUI(Player player)
    {
        if (!ValidateRealmController())
        {
            return;
        }

        UIController controller = UIController.GetUIController();
        if (controller == null || controller.marchUI == null)
        {
            return;
        }

        RealmGridData tileData = GetCurrentGrid(player);
        City city = player.GetHome();
        if (tileData == null)
        {
            return;
        }

        // Pass basic realm vector to march start panel
        OpenMarchPanel(controller, city);
        // Stop runs after the panel is opened, which clears the id and the remaining
        // subscriptions.
        Stop();
    }

    private bool ValidateRealmController()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            return false;
        }

        RealmController realmController = session.GetRealmController();
        if (realmController == null)
        {
            return false;
        }

        return true;
    }

    private RealmGridData GetCurrentGrid(Player player)
    {
        RealmController realmController = GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
        City city = player.GetHome();
        RealmGridData gridData = realmCache.GetGridDataFromTile(city.X, city.Y);

        // Subscribe to grid data if null
        if (gridData == null)
        {
            // Removing before adding keeps at most one subscription, even if this runs several
            // times.
            realmCache.RealmDataUpdateEvent -= OnRealmDataUpdateEvent;
            realmCache.RealmDataUpdateEvent += OnRealmDataUpdateEvent;
            return null;
        }
        else
        {
            return gridData;
        }
    }

    private void OnRealmDataUpdateEvent(object sender, EventArgs e)
    {
        // Unsubscribes after the first realm update and retries the march UI for the target found
        // by id.
        Player player = RetrievePlayer();
        RealmController realmController = GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
        realmCache.RealmDataUpdateEvent -= OnRealmDataUpdateEvent;
        StartMarchUI(player);
    }

    protected override void HandleAllianceMemberUpdate(PlayerUpdateEventArgs playerEvent)
    {
        PlayerEvents.Get().PlayerUpdateEvent -= OnPlayerUpdateEvent;

        Player target = RetrievePlayer();
        if (target == null || target.GetHome() == null)
        {
            return;
        }
        // Zooms directly instead of going through GoToMemberCity, then attempts the march UI.
        WorldMapController gameMapController = WorldSelectionController.GetSelectionController().controller;
        gameMapController.ZoomToCity(target.GetHome());

        StartMarchUI(target);
    }

    protected override void ZoomToCity(Player targetPlayer)
    {
        City homeCity = targetPlayer.GetHome();
        WorldMapController gameMapController = WorldSelectionController.GetSelectionController().controller;
        gameMapController.ZoomToCity(homeCity);
        
        StartMarchUI(targetPlayer);
    }

    private RealmController GetRealmController()
    {
        return GameSession.GetCurrentSession().GetRealmController();
    }

    public override void Stop()
    {
        // The target is looked up before base.Stop resets the id; after that, RetrievePlayer would
        // return null and the realm cache to unsubscribe from could not be found.
        Player target = RetrievePlayer();
        base.Stop();
        if (target != null)
        {
            RealmController realmController = GetRealmController();
            RealmCache realmCache = realmController.GetRealmCache(target.realmUID.GetUniqueId());
            realmCache.RealmDataUpdateEvent -= OnRealmDataUpdateEvent;
        }
    }
}

internal class SendResourcesMenuOption : MarchMenuOption
{
    protected override void OpenMarchPanel(UIController controller, City city)
    {
        MarchStartPanel marchPanel = controller.marchUI.marchStartPanel;
        // Uses the delivery intent, aimed at the target city's tile.
        marchPanel.Init(MarchIntent.Delivery, new RealmVector(city.X, city.Y));

        // When another activity is open, the march panel waits for LastActivityEnded; otherwise it
        // is shown now.
        if (ActivityManager.HasActivity())
        {
            ActivityManager manager = ActivityManager.GetActivityManager();
            manager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            ActivityManager.Show(marchPanel, true);
        }
    }

    private void OnActivityEnded(IActivity source)
    {
        // Runs each time an activity ends. The panel opens only once no activity remains, and the
        // handler then removes itself.
        if (ActivityManager.HasActivity())
        {
            return;
        }
        UIController controller = UIController.GetUIController();
        var marchPanel = controller.marchUI.marchStartPanel;
        ActivityManager.Show(marchPanel, true);
        ActivityManager manager = ActivityManager.GetActivityManager();
        manager.LastActivityEnded -= OnActivityEnded;
    }
}

internal class SendTroopsMenuOption : MarchMenuOption
{
    protected override void OpenMarchPanel(UIController controller, City city)
    {
        var marchPanel = controller.marchUI.marchStartPanel;
        // Same flow as sending resources, but with the Assist intent.
        marchPanel.Init(MarchIntent.Assist, new RealmVector(city.X, city.Y));

        if (ActivityManager.HasActivity())
        {
            ActivityManager manager = ActivityManager.GetActivityManager();
            manager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            ActivityManager.Show(marchPanel, true);
        }
    }
    
    private void OnActivityEnded(IActivity source)
    {
        if (ActivityManager.HasActivity())
        {
            return;
        }
        UIController controller = UIController.GetUIController();
        var marchPanel = controller.marchUI.marchStartPanel;
        ActivityManager.Show(marchPanel, true);
        ActivityManager manager = ActivityManager.GetActivityManager();
        manager.LastActivityEnded -= OnActivityEnded;
    }
}
