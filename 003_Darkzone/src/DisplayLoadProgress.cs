/*
 * Shows a loading screen with a random tip, a localized status line for each loading state, a
 * progress bar and the build version. Start subscribes to the loading manager's state changes.
 * Each change picks a status string by the state's ordinal, and it moves the bar to that ordinal
 * only after SetShowProgress(true). The text is first filled once a language is available, either
 * at once or on the first ReloadLanguage event.
 */
using System;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Loading;
using UnityEngine;
using UnityEngine.UI;

public class DisplayLoadProgress : MonoBehaviour {
	public Text statusText;
	public Text tipText;
	public Slider progressBar;
	public Text versionText;
	
	[TranslateArray(true)]
	private static string[] TipTags = LanguageUtils.CreateLanguageArray("tip_text_{0}", 13);
	
	[TranslateArray(true)]
	private static string[] LoadingTags = LanguageUtils.CreateLanguageArray("loading_text_{0}", 13);

	private bool showProgress;
	private int progress;

	public void Start() {
		// Shuffling once at start makes each state map to a random status line for this session;
		// index 0 serves the first state, Version.
		LoadingTags.Shuffle();

		// Waits only when neither the client language nor the init language is loaded; otherwise
		// the text is filled straight away.
		if (!LanguageContext.Instance.HasClientLanguageLoaded() && !LanguageContext.Instance.HasInitLanguageLoaded()) {
			LanguageContext.Instance.ReloadLanguage += OnLanguageInit;
		}
		else {
			OnLanguageInit(null, null);
		}

		IGameSession gameSession = GameManager.GetGameSessionHelper();
		gameSession.GetLoadingManager().LoadingStateChanged += LoadingStateChanged;
		// With N LoadingState values the bar runs from 0 to N-1, so the last state fills it when
		// the ordinals run 0, 1, 2 and so on.
		progressBar.maxValue = Enum.GetValues(typeof(LoadingState)).Length - 1;

		versionText.text = "v" + GameBuildInfo.buildVersion;

		this.showProgress = false;
	}

	private void OnLanguageInit(object sender, EventArgs e) {
		// The handler removes itself so it runs once; when it is called directly from Start, the
		// removal does nothing.
		LanguageContext.Instance.ReloadLanguage -= OnLanguageInit;

		UpdateTipText();
		UpdateText(LoadingState.Version);
	}

	public void UpdateTipText() {
		if (TipTags != null && TipTags.Length > 0) {
			// The integer Range excludes its upper bound, so the index stays within 0..Length-1.
			int rnd = UnityEngine.Random.Range(0, TipTags.Length);
			string tag = TipTags[rnd];
			tipText.text = LanguageContext.GetScriptLanguageEntry(tag);
		}
	}

	private void LoadingStateChanged(object sender, EventArgs e) {
		try {
			LoadingStateEvent evt = (LoadingStateEvent)e;

			LoadingState state = evt.loadingState;

			if (statusText != null) {
				UpdateText(state);
			}

			if (progressBar != null) {
				UpdateProgress(state);
			}
		}
		catch (Exception ex) {
			// A bad cast of the event args or a state with no matching tag is logged here rather
			// than thrown into the loading manager.
			LogUtils.LogException(ex);
		}
	}

	private void UpdateProgress(LoadingState state) {
		this.progress = (int) state;
		
		RefreshProgress();
	}

	private void RefreshProgress() {
		if (showProgress) {
			// The value is stored even while hidden, so SetShowProgress(true) shows the latest
			// state at once.
			progressBar.value = progress;
		}
	}

	public void SetShowProgress(bool showProgress) {
		this.showProgress = showProgress;
		RefreshProgress();
	}
	
	private void UpdateText(LoadingState state) {
		int index = (int) state;
		// Every state ordinal must index LoadingTags, or this throws.
		string tag = LoadingTags[index];
		statusText.text = LanguageContext.GetScriptLanguageEntry(tag);
	}
}
