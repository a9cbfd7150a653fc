/*
 * Shows or hides the videoReward object depending on whether an IronSource rewarded video is ready
 * and the HUD placement is not capped. Start reads that state directly. It also subscribes to
 * RewardAvailableUpdate on the SupersonicManager component attached to the IronSourceEvents
 * instance. If that component is not there yet, a coroutine retries the lookup. OnDestroy looks
 * the manager up again to unsubscribe. Defining VERBOSE_LOGS here keeps the VerboseLog calls
 * compiled in.
 */
#define VERBOSE_LOGS

using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class VideoRewardHUDPanel : MonoBehaviour
{
	public GameObject videoReward;
	
	private const int ManagerRetrieveAttempts = 10;
	
	public void Start()
	{
		SupersonicManager supersonicManager = GetSupersonicManager();
		if (supersonicManager != null)
		{
			VerboseLog("SupersonicManager found - registering listener");
			supersonicManager.RewardAvailableUpdate += OnRewardAvailableUpdate;
		}
		else
		{
			VerboseLog("SupersonicManager not found - starting coroutine");
			StartCoroutine(WaitForSupersonicManager(ManagerRetrieveAttempts));
		}

		// Runs whether or not the subscription succeeded, so the button matches the current state
		// before any event arrives.
		TrySetRewardAvailable();
	}

	private void TrySetRewardAvailable()
	{
		IronSource ironSource = IronSource.Agent;
		if (ironSource != null)
		{
			bool isRewardedVideoAvailable = ironSource.isRewardedVideoAvailable();
			bool isRewardedVideoPlacementCapped = ironSource.isRewardedVideoPlacementCapped(SupersonicManager.placementHud);
			VerboseLog("TrySetRewardAvailable [isRewardedVideoAvailable={0}, isRewardedVideoPlacementCapped={1}]", isRewardedVideoAvailable, isRewardedVideoPlacementCapped);
			// Both checks must pass: a ready video on a capped placement, for example, leaves the
			// button hidden.
			SetRewardAvailable(isRewardedVideoAvailable && !isRewardedVideoPlacementCapped);
		}
		else
		{
			SetRewardAvailable(false);
		}
	}
	
	private IEnumerator WaitForSupersonicManager(int numTries)
	{
		// Each attempt waits one second first, so ten tries give up after roughly ten seconds.
		for (int i = 0; i < numTries; ++i)
		{
			yield return UnityUtils.WaitOneSecond;

			SupersonicManager manager = GetSupersonicManager();
			if (manager != null)
			{
				manager.RewardAvailableUpdate += OnRewardAvailableUpdate;

				// Stops retrying once a subscription is made, so the handler is not added twice by
				// this coroutine.
				yield break;
			}
		}

		LogUtils.LogError("Cannot find SupersonicManager to connect event.");
	}

	private SupersonicManager GetSupersonicManager()
	{
		if (IronSourceEvents.Instance != null)
		{
			SupersonicManager manager = IronSourceEvents.Instance.gameObject.GetComponent<SupersonicManager>();
			if (manager != null)
			{
				return manager;
			}
			else
			{
				LogUtils.LogError("Could not find SupersonicManager on GameObject for SupersonicEvents.");
			}
		}
		else
		{
			LogUtils.Log("SupersonicEvents instance is not set.");
		}

		return null;
	}
	
	private void OnRewardAvailableUpdate(bool isAvailable)
	{
		if (!gameObject) { return; } // null object - may have been destroyed
		
		SetRewardAvailable(isAvailable);
	}
	
	public void SetRewardAvailable(bool isAvailable)
	{
		VerboseLog("SetRewardAvailable [isAvailable={0}]", isAvailable);
		
		if (videoReward != null)
		{		
			if(isAvailable)
			{
				videoReward.SetActive(true);
			}
			else
			{
				videoReward.SetActive(false);
			}
		}
		else
		{
			VideoRewardHUDPanel[] panels = FindObjectsOfType<VideoRewardHUDPanel>();
			LogUtils.LogError("videoReward is null but shouldn't be! [panels.Length=" + panels.Length + "]");
		}
	}
	
	/// <summary>
	/// Hides the button when no video is ready or the placement is capped, then mutes game audio
	/// and asks IronSource to show the HUD placement video.
	/// </summary>
	public void OnClickReward()
	{
		if (!IronSource.Agent.isRewardedVideoAvailable())
		{
			SetRewardAvailable(false);
		}
		
		if (IronSource.Agent.isRewardedVideoPlacementCapped(SupersonicManager.placementHud))
		{
			SetRewardAvailable(false);
		}

		SoundUtils.ToggleGameAudio(false);
		IronSource.Agent.showRewardedVideo(SupersonicManager.placementHud);
	}

	public void OnDestroy()
	{
		SupersonicManager supersonicManager = GetSupersonicManager();
		if(supersonicManager != null)
		{
			supersonicManager.RewardAvailableUpdate -= OnRewardAvailableUpdate;
		}
	}

	#region LOGGING

	/// <summary>
	/// Conditional removes calls to these methods, including evaluation of their arguments, when
	/// VERBOSE_LOGS is not defined.
	/// </summary>
	[System.Diagnostics.Conditional("VERBOSE_LOGS")]
	protected void VerboseLog(string log)
	{
		Debug.Log(log);
	}
	
	[System.Diagnostics.Conditional("VERBOSE_LOGS")]
	protected void VerboseLog(string log, object arg)
	{
		Debug.Log(string.Format(log, arg));
	}
	
	[System.Diagnostics.Conditional("VERBOSE_LOGS")]
	protected void VerboseLog(string log, params object[] args)
	{
		Debug.Log(string.Format(log, args));
	}

	#endregion
}
