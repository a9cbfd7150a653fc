/*
 * Decides whether to show a rate-the-app prompt, using PlayerPrefs to remember the app version
 * last rated and the server time of the last prompt. Show returns early if this version was
 * already rated or if fewer than reviewPromptDelay seconds have passed. Otherwise it opens the
 * panel at once, or waits until no activity is running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;

using BelsaNex.ClientFramework.Time;

public class RateUsPanel : WindowPanel
{
	public Button		laterButton;
	public Button       rateNowButton;
	public Text         blurb;

	public static string lastReviewVersionPlayerPrefKey = "lastReviewVersion";
	public static string lastReviewPromptTimeKey = "lastReviewPromptTime";

	public static long reviewPromptDelay = 604800; // 1 Week in seconds

	void Start()
	{ }

	public void Show()
	{
		string lastPromptedVersion = PlayerPrefs.GetString( lastReviewVersionPlayerPrefKey, String.Empty );
		long current = TimerManager.GetServerTimeSeconds();

		// Don't prompt players that have already been prompted and are using the same version of the app
		if ( Application.version.Equals( lastPromptedVersion ) ) {
			return;
		}
		else {
			// With no stored time, the default "0" makes elapsed equal the whole server time, so
			// the first prompt passes the delay check.
			long lastPrompt = long.Parse( PlayerPrefs.GetString( lastReviewPromptTimeKey, "0" ) );
			long elapsed = current - lastPrompt;

			// Don't prompt until 1 week has elapsed
			if ( elapsed < reviewPromptDelay ) {
				return;
			}
		}

		// Queue up the prompt after current stuff and art
		if ( ActivityManager.HasActivity() ) {
			
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			activityManager.LastActivityEnded += OnActivityEnded;
			
		} else {
			// The prompt time is saved when the panel is actually shown, here or in
			// OnActivityEnded, not when it is queued.
			PlayerPrefs.SetString( lastReviewPromptTimeKey, current.ToString() );
			ActivityManager.NewActivity( this );
		}
	}
	public void OnActivityEnded( IActivity source )
	{
		// While another activity is still open, the handler stays subscribed and keeps waiting.
		if ( ActivityManager.HasActivity() ) {
			return;
		}
		
		long current = TimerManager.GetServerTimeSeconds();
		PlayerPrefs.SetString( lastReviewPromptTimeKey, current.ToString() );

		ActivityManager.NewActivity( this );

		ActivityManager activityManager = ActivityManager.GetActivityManager();
		activityManager.LastActivityEnded -= OnActivityEnded;
	}

	public void RateNow()
	{
		PlayerPrefs.SetString( lastReviewVersionPlayerPrefKey, Application.version );
		Application.OpenURL( "market://details?id=com.example.darkzone" );

		ClosePanel();
	}

	public void ClosePanel()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}

	public override bool DarkBlur()
	{
		return true;
	}
}
