/*
 * Counts down a hero march and fills a progress slider, polling about once a second from Update.
 * SetDeployed turns a remaining time into an absolute completion time on the server clock.
 * OnDisable zeroes both values, which stops updates until SetDeployed runs again. Once the
 * completion time has passed, each poll asks heroPanel to refresh.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MarchDeployHeroTimePanel : MonoBehaviour
{
	private long marchCompleteTime;

	private long marchTotalDuration;

	private float lastUpdateTime;

	public Text timeRemainingText;

	public Slider timeRemainingSlider;

	public MarchDeployHeroPanel heroPanel;

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
		marchCompleteTime = 0L;
		marchTotalDuration = 0L;
	}

	public void SetDeployed(long marchTimeRemaining, long marchTotalDuration)
	{
		long serverTimeSeconds = TimerManager.GetServerTimeSeconds();
		marchCompleteTime = serverTimeSeconds + marchTimeRemaining;
		this.marchTotalDuration = marchTotalDuration;
	}

	public void Update()
	{
		if (marchCompleteTime > 0 && marchTotalDuration > 0 && UnityEngine.Time.time > lastUpdateTime + 1f)
		{
			lastUpdateTime = UnityEngine.Time.time;
			long serverTimeSeconds = TimerManager.GetServerTimeSeconds();
			if (marchCompleteTime > serverTimeSeconds)
			{
				long timeRemaining = marchCompleteTime - serverTimeSeconds;
				long marchStartTime = marchCompleteTime - marchTotalDuration;
				long elapsedTime = serverTimeSeconds - marchStartTime;
				// Example: completion at 1100, duration 200 and server time 1050 give start 900,
				// elapsed 150, slider 0.75 and 50 seconds remaining.
				float value = (float)elapsedTime / marchTotalDuration;
				timeRemainingText.text = TimeUtils.GetTimeDurationText(timeRemaining);
				timeRemainingSlider.value = value;
			}
			else
			{
				heroPanel.Refresh();
			}
		}
	}
}
