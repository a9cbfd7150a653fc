/*
 * Shows the time left before a wonder title can change again. Init switches the labels between
 * owned and locked views and starts a once-per-second refresh, which OnDisable cancels. The
 * remaining time is computed from the grant time, the configured lock length and the server clock.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using Scripts.UI.Wonder;

public class WonderTitleCooldownPanel : MonoBehaviour
{
	public Slider progressBar;
	public Text timerLabel;

	public GameObject titleLockedContainer;
	public GameObject infoLabel;
	public GameObject currentTitleLabel;

	private long grantedTime;
	private long lockTime;


	private void Start()
	{
		this.lockTime = WonderUtils.GetTitleLockTime();
	}

	public void Init(long grantedTime, bool isTitleOwned)
	{
		this.titleLockedContainer.SetActive(!isTitleOwned);
		this.infoLabel.SetActive(!isTitleOwned);
		this.currentTitleLabel.SetActive(isTitleOwned);
		this.grantedTime = grantedTime;
		// The IsInvoking check prevents repeated Init calls from stacking extra refresh loops.
		if (!base.IsInvoking("RefreshProgressBar")) {
			base.InvokeRepeating("RefreshProgressBar", 0f, 1f);
		}
	}

	public void RefreshProgressBar()
	{
		// Example: granted at 1000, a lock of 3600 and a server time of 2000 give 1000 + 3600 -
		// 2000 = 2600 seconds left. Once the result reaches zero or below, the method returns and
		// the bar and label keep their last values.
		long serverTimeSeconds = this.grantedTime + this.lockTime - TimerManager.GetServerTimeSeconds();
		if (serverTimeSeconds <= 0L) {
			return;
		}

		this.progressBar.value = UnityUtils.UpdateProgressSlider(this.lockTime, serverTimeSeconds);
		this.timerLabel.text = TimeUtils.GetTimeDurationText(serverTimeSeconds);
	}

	private void OnDisable()
	{
		if (base.IsInvoking("RefreshProgressBar")) {
			base.CancelInvoke("RefreshProgressBar");
		}
	}
}
