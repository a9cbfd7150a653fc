/*
 * Tooltip for an outgoing march that shows its start and destination coordinates and a countdown
 * with a progress bar. SetMarch restarts the once-per-second coroutine that refreshes both while
 * the object stays active.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TileInfoOutgoingAttack : TileInfoPanel
{
	public Text marchOrigin;
	public Text marchDestination;
	public Text marchTimeRemaining;
	public Slider marchProgressBar;
	public Button marchReportButton;

	private Coroutine marchProgressCoroutine;

	/// <summary>
	/// Each call replaces the refresh coroutine, and it never closes the panel.
	/// </summary>
	public void SetMarch(March march)
	{
		marchOrigin.text = "[" + march.StartX + ", " + march.StartY + "]";
		marchDestination.text = "[" + march.DestinationX + ", " + march.DestinationY + "]";

		// Stopping the old coroutine keeps two loops from writing to the same labels for different
		// marches.
		if (marchProgressCoroutine != null)
		{
			StopCoroutine(marchProgressCoroutine);
		}
		marchProgressCoroutine = StartCoroutine(UpdateMarchProgress(march, 1.0f));
	}

	private IEnumerator UpdateMarchProgress(March march, float updateDelay)
	{
		while (gameObject.activeSelf)
		{
			marchTimeRemaining.text = TimeUtils.GetTimeDurationText(march.StageCompleteTime - TimerManager.GetServerTimeSeconds());
			long totalMarchTime = march.StageCompleteTime - march.StageStartTime;
			long currentMarchTime = TimerManager.GetServerTimeSeconds() - march.StageStartTime;
			// Elapsed time over total stage time; for example, 30 of 60 seconds gives 0.5.
			float amountOfMarchComplete = (float)currentMarchTime / totalMarchTime;
			marchProgressBar.value = amountOfMarchComplete;
			yield return new WaitForSeconds(updateDelay);
		}
	}
}
