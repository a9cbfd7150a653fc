using System;
using UnityEngine;
using UnityEngine.Events;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Net.Common;

public class SupersonicManager : MonoBehaviour
{
	public event UnityAction<bool> RewardAvailableUpdate;
	
	public static string appKey;

	public static readonly string placementDefault = "DefaultRewardedVideo";
	
	public static readonly string placementHud = "HUD";
	public static readonly string placementDoubleDailyReward = "DailyRewardDoubler";
	public static readonly string placementPremiumShop = "PremiumShop";
	public static readonly string placementDailyMissionReward = "DailyMissionReward";


	private void Awake()
	{
		// Only Dev and Staging assign a key; any other server type leaves the static key
		// unchanged.
		switch (GameInformation.Get().GetServerEnvironment().GetServerType())
		{
			case ServerType.Dev:
				appKey = "YOUR_IRONSOURCE_APP_KEY_LOCAL";
				break;
			case ServerType.Staging:
				appKey = "YOUR_IRONSOURCE_APP_KEY_SOURCE";
				break;
		}
		
		StartSupersonic();
	}

	/// <summary>
	/// If there is no current session, the handler is never attached and the SDK is never
	/// initialised.
	/// </summary>
	private void StartSupersonic()
	{
		if (GameInformation.Get().GetServerEnvironment().IsDevEnvironment())
		{
			LogUtils.Log("IronSource validating");
			IronSource.Agent.validateIntegration();
		}

		GameSession currentSession = GameSession.GetCurrentSession();
		if (currentSession != null)
		{
			currentSession.PlayerInitEvent += OnPlayerInitEvent;
		}
	}

	private void OnPlayerInitEvent(object sender, EventArgs e)
	{
		LogUtils.Log("IronSource on Player Init");
		
		// The user id is set before init, so the rewarded video session starts with this player's
		// id.
		Player currentPlayer = Player.GetCurrentPlayer();
		string gamePlayTomicId = currentPlayer.UniqueId.ToString();
		IronSource.Agent.setUserId(gamePlayTomicId);
		
		IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
	}

	/// <summary>
	/// Forwards the app's pause state to the SDK so it can track the ad lifecycle.
	/// </summary>
	void OnApplicationPause (bool isPaused) 
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

	void OnEnable()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoStartEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoEndEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoShowFailEvent;
	}
	
	/// <summary>
	/// The SDK events are static, so handlers must be removed here or they keep calling into a
	/// disabled or destroyed manager.
	/// </summary>
	void OnDisable()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoStartEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoEndEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoShowFailEvent;
	}
	
	private void RewardedVideoInitFailEvent(IronSourceError error)
	{
		LogUtils.Log("SupersonicManager.RewardedVideoInitFailEvent() [errorCode=" + error.getCode() + ", description=" + error.getDescription() + "]");
		SoundUtils.ToggleGameAudio(true);
	}
	
	/**
	 * Called when Rewarded Video failed to show
	 * @param IronSourceError - error object contains the error code and error description
	 */
	public void RewardedVideoShowFailEvent(IronSourceError error)
	{
		LogUtils.LogError("SupersonicManager.OnRewardedVideoShowFailEvent() [errorCode=" + error.getCode() + ", description=" + error.getDescription() + "]");
		// Game audio is turned back on here so a failed show does not leave the game silent.
		SoundUtils.ToggleGameAudio(true);
	}
	
	/**
	 * Called after a rewarded video has been opened.
	 */
	private void RewardedVideoAdOpenedEvent()
	{
		var player = Player.GetCurrentPlayer();
		// With no current player the video flag is not set, and the packet handler is left as it
		// was.
		if (player == null) { return; }
		var controller = player.Controller;
		controller.isVideoShowing = true;
		// Keeps the TCP packet handler processing while the video is on screen.
		GameManager.GetNetworkHandlerHelper().tcpHandler.PacketHandler.SetPaused(false);
	}
	
	/**
	 * Called after a rewarded video has been dismissed
	 */
	public void RewardedVideoAdClosedEvent()
	{
		var player = Player.GetCurrentPlayer();
		if (player == null) { return; }
		var controller = player.Controller;
		controller.isVideoShowing = false;
		// Restores game audio once the video is dismissed.
		SoundUtils.ToggleGameAudio(true);
	}
	
	/**
	 * Called when the video reward availability changes
	 * @param bool available - indicates if rewarded video available or not
	 */
	private void RewardedVideoAvailabilityChangedEvent(bool available)
	{
		if(available) 
		{
			IronSource iSourceInstance = IronSource.Agent;
			if (iSourceInstance != null)
			{
				// The SDK may report a video as ready while the HUD placement has hit its cap, so
				// this reports it as unavailable.
				if (iSourceInstance.isRewardedVideoPlacementCapped(placementHud))
				{
					SetRewardAvailable(false);
					LogUtils.Log("Video reward capped");
				}
				else
				{
					SetRewardAvailable(true);
					LogUtils.Log("Video reward available");
				}
			}
			else
			{
				LogUtils.LogError("Supersonic Agent is null");
			}
		}
		else
		{
			SetRewardAvailable(false);
			LogUtils.Log("Video reward not available");
		}
	}

	/**
	 * Called to update whether a video reward is available in game
	 * @param bool isAvailable - whether a video reward is available
	 */
	private void SetRewardAvailable(bool isAvailable)
	{
		// Listeners are optional; with none attached the update is dropped.
		if (RewardAvailableUpdate != null)
		{
			RewardAvailableUpdate(isAvailable);
		}
	}
	
	/**
	 * Called after a video has started playing
	 */
	private void RewardedVideoStartEvent()
	{
		LogUtils.Log("SupersonicManager.RewardedVideoStartEvent()");
	}
	
	/**
	 * Called after a video has completed or finished playing non-optionally
	 */
	private void RewardedVideoEndEvent()
	{
		LogUtils.Log("SupersonicManager.RewardedVideoEndEvent()");
	}
	
	/**
	 * Called when a user completes the required task from the rewarded video. i.e watches the video in it's entirety
	 */
	private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		// Rewards from other placements leave the HUD availability as it was.
		if (placement.getPlacementName() == placementHud) // Only update reward availability for the default HUD placement
		{
			SetRewardAvailable(false);
		}
	}

	public static bool IsVideoShowing()
	{
		var player = Player.GetCurrentPlayer();
		// Reports false when there is no player or controller.
		return player != null && player.Controller != null && player.Controller.isVideoShowing;
	}

}
