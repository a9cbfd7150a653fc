/*
 * Fills a radial dial and a time label from one research's remaining time. The research panel
 * places it on the running research's button and sets the research. Update then refreshes it about
 * once per second.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;

public class ResearchRadialTimer : MonoBehaviour
{
	public Image progressDial;

	public Text timer;

	private Research currentResearch;

	private static readonly float updateRate = 1f;

	private float nextUpdateTime;

	public void SetCurrentResearch(Research research)
	{
		currentResearch = research;
		UpdateProgress();
	}

	public void Update()
	{
		float time = Time.time;
		// nextUpdateTime starts at zero, so the first frame refreshes. After that, the refresh
		// runs once per updateRate seconds of Time.time.
		if (time > nextUpdateTime)
		{
			nextUpdateTime = time + updateRate;
			UpdateProgress();
		}
	}

	public void UpdateProgress()
	{
		// With no research set, it logs this object's name and its parent's name and leaves the
		// dial unchanged.
		if (currentResearch == null)
		{
			LogUtils.Log("Current research is null in radial timer: " + base.gameObject.name + " parent: " + base.gameObject.transform.parent.gameObject.name);
			return;
		}
		long upgradeTimeRemaining = currentResearch.GetUpgradeTimeRemaining();
		long upgradeDuration = currentResearch.GetUpgradeDuration();
		progressDial.fillAmount = UnityUtils.UpdateProgressSlider(upgradeDuration, upgradeTimeRemaining);
		timer.text = TimeUtils.GetTimeDurationText(upgradeTimeRemaining);
	}
}
