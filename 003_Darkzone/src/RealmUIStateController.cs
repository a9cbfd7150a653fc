/*
 * Drives the UI around placing a new player's city. It tracks at most one in-flight city-place
 * task and shows a loading spinner on the HUD button of each requesting source. It remembers the
 * last source so that, on success or on world map load, it re-enables chat and opens the matching
 * view. A failed request clears the task and spinners unless the error is CityBlocked. Spinner
 * objects and the chat panel are read lazily from the current platform HUD, so Start and the
 * toggles need MainHUDPanel's Awake to have chosen it.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using UnityEngine;

using MeltaTro.Data;

public class RealmUIStateController : MonoBehaviour {
    private GameObject worldButtonSpinner;
    private GameObject rankingButtonSpinner;
    private GameObject allianceButtonSpinner;

    private ChatPanel chatPanel;
    private CityPlaceTask currentTask;
    private CityPlaceSource lastSource;

    /// <summary>
    /// Indexed by the CityPlaceSource value: World is 0, Ranking 1 and Alliance 2. It records which
    /// button spinners are on.
    /// </summary>
    private bool[] activeSpinners = new bool[3];

    public void Start() {
        PlatformSpecificHUD platformHud = UIController.GetUIController().mainHudPanel.GetCurrentHUD();
        chatPanel = platformHud.chatPanel;

        Player player = Player.GetCurrentPlayer();
        // Players without a realm id have no placed city yet, so chat stays hidden until Complete
        // turns it back on.
        if (player != null && !player.realmUID.HasUniqueId()) { //For newly created cities
            chatPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the World source so that Complete switches the HUD to the world view once the map
    /// reports loaded.
    /// </summary>
    public void LoadWorldMap() {
        WorldMapBuilder worldMapBuilder = WorldSelectionController.GetSelectionController().builder;
        worldMapBuilder.WorldMapLoaded += OnWorldMapLoaded;

        lastSource = CityPlaceSource.World;
        ShowSpinner(CityPlaceSource.World);
    }

    private void OnWorldMapLoaded(object sender, EventArgs e) {
        HideSpinners();
        Complete();
    }

    public bool CanPlace() {
        Player player = Player.GetCurrentPlayer();
        return player != null && !player.realmUID.HasUniqueId();
    }

    /// <summary>
    /// While a task is in flight, no second request is sent. Only lastSource and the spinner
    /// change, so completion navigates to the latest source. For example, Place(Ranking) during a
    /// World request turns on the ranking spinner, and success then opens rankings.
    /// </summary>
    public void Place(CityPlaceSource source) {
        lastSource = source;

        if (currentTask != null) {
            if (!activeSpinners[(int) source]) {
                ShowSpinner(source);
            }
            return;
        }

        ShowSpinner(source);
        PlaceCity();
    }

    /// <summary>
    /// Uses the World spinner but records CustomWorld as the source. Complete then only re-enables
    /// chat and opens no view. An in-flight task is returned instead of starting another.
    /// </summary>
    public CityPlaceTask PlaceCustomWorld() {
        lastSource = CityPlaceSource.CustomWorld;

        if (currentTask != null) {
            if (!activeSpinners[(int) CityPlaceSource.World]) {
                ShowSpinner(CityPlaceSource.World);
            }
            return currentTask;
        }

        ShowSpinner(CityPlaceSource.World);
        return PlaceCity();
    }

    private CityPlaceTask PlaceCity() {
        CityPlaceTask task = new CityPlaceTask();

        // Only a task whose Execute succeeds becomes current. On failure the spinner shown by the
        // caller stays on, and null is returned.
        if (task.Execute()) {
            SetCurrentTask(task);
            return task;
        }

		LogUtils.LogWarning("City place failed!");
        return null;
    }

    /// <summary>
    /// Detaches handlers from the previous task before attaching to the new one, so a replaced
    /// task's callbacks no longer reach this controller.
    /// </summary>
    private void SetCurrentTask(CityPlaceTask task) {
        if (currentTask != null) {
			currentTask.RequestReceivedEvent -= OnRequestReceived;
			currentTask.RequestFailedEvent -= OnRequestFailed;
        }

        currentTask = task;

        if (currentTask != null) {
            currentTask.RequestReceivedEvent += OnRequestReceived;
			currentTask.RequestFailedEvent += OnRequestFailed;
        }
    }

    private void OnRequestFailed(object sender, EventArgs e) {
        NetCommandRequest request = sender as NetCommandRequest;

        // A request that is not a NetCommandRequest, or one that failed with CityBlocked, keeps
        // the task and its spinners in place.
        if (request == null || request.Error == Error.CityBlocked) {
            return;
        }
        
        SetCurrentTask(null);
        HideSpinners();
    }

    private void OnRequestReceived(object sender, EventArgs e) {
        HideSpinners();
        Complete();
    }

    public void ShowSpinner(CityPlaceSource source) {
        switch (source) {
            case CityPlaceSource.Alliance:
                ToggleAllianceSpinner(true);
                break;
            case CityPlaceSource.Ranking:
                ToggleRankingSpinner(true);
                break;
            case CityPlaceSource.World:
                ToggleWorldSpinner(true);
                break;
        }

        activeSpinners[(int) source] = true;
    }

    /// <summary>
    /// Turns off every button spinner and resets all flags, regardless of which source asked for
    /// them.
    /// </summary>
    public void HideSpinners() {
        ToggleWorldSpinner(false);
        ToggleRankingSpinner(false);
        ToggleAllianceSpinner(false);

        for (int i = 0; i < activeSpinners.Length; i++) {
            activeSpinners[i] = false;
        }
    }

    private void ToggleWorldSpinner(bool toggleOn) {
        // The spinner reference is cached on first use from the current HUD. The same lazy pattern
        // is used in the other two toggles.
        if (worldButtonSpinner == null) {
            PlatformSpecificHUD platformHud = UIController.GetUIController().mainHudPanel.GetCurrentHUD();
            worldButtonSpinner = platformHud.worldCitySpinner;
        }

        worldButtonSpinner.SetActive(toggleOn);
    }

    private void ToggleAllianceSpinner(bool toggleOn) {
        if (allianceButtonSpinner == null) {
            PlatformSpecificHUD platformHud = UIController.GetUIController().mainHudPanel.GetCurrentHUD();
            allianceButtonSpinner = platformHud.allianceCitySpinner;
        }

        allianceButtonSpinner.SetActive(toggleOn);
    }

    private void ToggleRankingSpinner(bool toggleOn) {
        if (rankingButtonSpinner == null) {
            PlatformSpecificHUD platformHud = UIController.GetUIController().mainHudPanel.GetCurrentHUD();
            rankingButtonSpinner = platformHud.rankingCitySpinner;
        }

        rankingButtonSpinner.SetActive(toggleOn);
    }
        
    /// <summary>
    /// Re-enables chat hidden in Start, then navigates by lastSource. World switches to the world
    /// view unless already there. Ranking and Alliance trigger their panels' button handlers, and
    /// CustomWorld does nothing further.
    /// </summary>
    private void Complete() {
		if (!chatPanel.gameObject.activeSelf) {
			chatPanel.gameObject.SetActive(true);
		}

		if (lastSource == CityPlaceSource.World) {
			HudStateManager hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
			if (hudStateManager != null && hudStateManager.State != HudState.World) {
				hudStateManager.ShowWorld();
			}
		} else if (lastSource == CityPlaceSource.Ranking) {
			MainHUDPanel hudController = UIController.GetUIController().mainHudPanel;
			hudController.rankingsCategoryPanel.OnRankingsButtonClick();
		} else if (lastSource == CityPlaceSource.Alliance) {
			UIController uiController = UIController.GetUIController();
			uiController.allianceRecommendPanel.OnAllianceButtonClick();
		}
	}

    public CityPlaceTask GetCurrentTask() {
        return currentTask;
    }
    
    public enum CityPlaceSource {
        World,
        Ranking,
        Alliance,
        CustomWorld
    }
}
