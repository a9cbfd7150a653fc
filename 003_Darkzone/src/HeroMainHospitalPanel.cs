/*
 * Shows a countdown and progress slider for a dead hero's revival while the hospital view is
 * visible. Init stores the hero and starts a refresh that runs once a second, and OnDisable stops
 * it. Each tick compares the hero's return time with server time and measures the result against
 * the full revive duration for the hero's level.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Utils;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Data;

public class HeroMainHospitalPanel : MonoBehaviour
{
	public Slider revivalTimeSlider;
	public Text revivalTimer;
	public Button revivalTimeBoostButton;

	private Hero theHero;
	
	public void OnDisable()
	{
		if(IsInvoking("RefreshRevivalTimer"))
		{
			CancelInvoke("RefreshRevivalTimer");
		}
	}

	public void Init(Hero hero)
	{
		theHero = hero;

		// The IsInvoking check keeps repeated Init calls from stacking several one-second
		// refreshes. The first tick runs at once.
		if (!IsInvoking("RefreshRevivalTimer"))
		{
			InvokeRepeating("RefreshRevivalTimer", 0f, 1f);
		}
	}

	private void RefreshRevivalTimer()
	{
		if (theHero == null) return;

		HeroMold mold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
		HeroLevelMold levelInfo = mold.levels[theHero.Level];
		long fullTime = levelInfo.revive_seconds;
	
		long returnTime = theHero.ReturnTime;
		// Example: a return time of 1000 and a server time of 940 leave 60 seconds.
		long revivalTimeRemaining = returnTime - TimerManager.GetServerTimeSeconds();

		if(revivalTimeRemaining <= 0 && IsInvoking("RefreshReviveTimer"))
		{
			CancelInvoke("RefreshReviveTimer");
		}

		// A negative remainder shows the calculating text instead of a duration, while zero still
		// shows a duration.
		if(revivalTimeRemaining < 0)
		{
			revivalTimer.text = LanguageContext.GetScriptLanguageEntry("calculating_text");
		}
		else 
		{
			revivalTimer.text = TimeUtils.GetTimeDurationText(revivalTimeRemaining);
		}

		float percentComplete = UnityUtils.UpdateProgressSlider(fullTime, revivalTimeRemaining);
		revivalTimeSlider.value = percentComplete;
	}
}
