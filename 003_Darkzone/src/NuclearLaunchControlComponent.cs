/*
 * Row in the launch control list showing one silo's name, a countdown to the silo location's
 * ExpireTime, and whether its missile is ready or still arming. Init copies the expiry time once
 * and starts RefreshTimer every second. Each tick compares that time with the server clock and
 * picks a display format by how much time is left. Once the time has passed, the tick destroys the
 * whole row.
 */
using System;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientFramework.Time;

public class NuclearLaunchControlComponent : MonoBehaviour
{
	public Text siloName;
	public Text timer;
	public Text siloStatus;

	private long siloExpireTime;
    private WorldMapSilo silo;

    public void Init(WorldMapSilo silo)
    {
        this.silo = silo;

        SiloType type = GameScene.Get().siloDescription.GetSiloNameFromCoords(silo.X, silo.Y);
        string siloDescription = GameScene.GetSiloDescription(type);

		siloName.text = siloDescription;
		// The expiry is read once here, so later changes to the location's ExpireTime do not move
		// this timer.
		siloExpireTime = silo.GetLocation().ExpireTime;
		InvokeRepeating ("RefreshTimer", 0f, 1f);
	}

	private void RefreshTimer()
	{
		var time = siloExpireTime - TimerManager.GetServerTimeSeconds ();

        if (time <= 0)
        {
            if (IsInvoking("RefreshTimer"))
                CancelInvoke("RefreshTimer");
            // Destroying the game object ends the row; the status text below is still set on this
            // last tick.
            Destroy(gameObject);
        }
        else
        {
            var timeSpan = TimeSpan.FromSeconds(time);

            string timerText = string.Empty;

            // The format depends on the remaining time, with days folded into hours. 37000 s shows
            // as 10h 16m, 3700 s as 1h 01m (hours not padded), 125 s as 02m 05s and 42 s as 42s.
            // The unit suffixes come from the localized short names.
            if (timeSpan.Hours + timeSpan.Days * 24 > 9)
            {
                string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
                string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
                timerText = String.Format("{0:D2}" + hours + " {1:D2}" + minutes, timeSpan.Hours + timeSpan.Days * 24,
                                                                       timeSpan.Minutes);
            }
            else if (timeSpan.Hours + timeSpan.Days * 24 > 0)
            {
                string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
                string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
                timerText = String.Format("{0:D1}" + hours + " {1:D2}" + minutes, timeSpan.Hours + timeSpan.Days * 24,
                                                                       timeSpan.Minutes);
            }
            else if (timeSpan.Minutes > 0)
            {
                string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
                string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
                timerText = String.Format("{0:D2}" + minutes + " {1:D2}" + seconds, timeSpan.Minutes,
                                                                       timeSpan.Seconds);
            }
            else
            {
                string seconds = LanguageContext.GetScriptLanguageEntry("seconds_short");
                timerText = String.Format("{0:D2}" + seconds, timeSpan.Seconds);
            }

            timer.text = timerText;
        }

		// The status is re-read from the silo on every tick, so it switches from arming to ready
		// without a new Init.
		if (silo.CanLaunchNuke())
			siloStatus.text = LanguageContext.GetScriptLanguageEntry ("missile_ready_caps");
		else
			siloStatus.text = LanguageContext.GetScriptLanguageEntry ("silo_arming_caps");
	}
}
