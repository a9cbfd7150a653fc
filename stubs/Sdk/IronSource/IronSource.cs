// Stand-in for the IronSource ads SDK (IronSource, IronSourceEvents and their types): no ad is ever
// available, a show fails at once through onRewardedVideoAdShowFailedEvent, and no video is ever
// reported watched (onRewardedVideoAdRewardedEvent is never raised). Nothing reaches the network.
using System;
using UnityEngine;

public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();

	private string userId;
	private string appKey;

	public bool IsUnsupported()
	{
		return false;
	}

	public void validateIntegration()
	{
	}

	public void setUserId(string id)
	{
		userId = id;
	}

	public void init(string appKey, params string[] adUnits)
	{
		this.appKey = appKey;
	}

	public void onApplicationPause(bool isPaused)
	{
	}

	public bool isRewardedVideoAvailable()
	{
		return false;
	}

	public bool isRewardedVideoPlacementCapped(string placementName)
	{
		return false;
	}

	public void showRewardedVideo(string placementName)
	{
		IronSourceEvents.RaiseShowFailed(new IronSourceError(509, "No ads to show"));
	}
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourceError
{
	private readonly int code;
	private readonly string description;

	public IronSourceError(int errorCode, string errorDescription)
	{
		code = errorCode;
		description = errorDescription;
	}

	public int getCode() { return code; }
	public string getDescription() { return description; }
}

public class IronSourcePlacement
{
	private readonly string placementName;

	public IronSourcePlacement(string placementName)
	{
		this.placementName = placementName;
	}

	public string getPlacementName() { return placementName; }
}

/// <summary>The SDK's event object; the scene's IronSource object holds it beside the game's SupersonicManager.</summary>
public class IronSourceEvents : MonoBehaviour
{
	public static IronSourceEvents Instance { get; private set; }

	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	internal static void RaiseShowFailed(IronSourceError error)
	{
		onRewardedVideoAdShowFailedEvent?.Invoke(error);
	}
}
