/*
 * Shows the march owner's hero status on the march deployment screen, or a troop capacity bar for
 * assist and join-rally marches. Init stores the march and rally and sets the checkbox and
 * portrait. It then calls Reset to hide every state view and turns on exactly one view, chosen
 * first by march intent and then by hero location. The captured, hospitalised and deployed views
 * only raise a flag; OnEnable turns that flag into a once-a-second countdown coroutine, so Init
 * has to run before the object is enabled for a countdown to start. Refresh reruns Init with the
 * stored march and rally.
 */
using System.Collections;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;
using Localization = BelsaNex.ClientUnity.Localization;

public class MarchDeployHeroPanel : MonoBehaviour
{
	public Image heroPortrait;

	public Image heroPortraitFrame;

	public Image heroCapturedIcon;

	public Image heroKilledIcon;

	public Image topDivider;

	public Image bottomDivider;

	public Text noHeroLabel;

	public GameObject heroCapturedContainer;

	public Text heroCapturedTimer;

	public GameObject heroHospitalisedContainer;

	public Text heroHospitalisedTimer;

	public GameObject heroStationedContainer;

	public Text heroStationedLocationLabel;

	public GameObject heroDeployedContainer;

	public Text heroDeployedTimer;

	public Text heroDeployedStageLabel;

	public GameObject heroAvailableContainer;

	public Button heroDeployCheckbox;

	public Image heroCheckboxImage;

	public GameObject assistContainer;

	public Text assistCapacityValue;

	public Slider assistCapacitySlider;

	public GameObject rallyContainer;

	public Text rallyCapacityValue;

	public Slider rallyCapacitySlider;

	public Sprite emptyCheckbox;

	public Sprite filledCheckbox;

	public Sprite avatarFrameBright;

	public Sprite avatarFrameDim;

	public BalancedSliderController sliderController;

	private bool checkboxChecked;

	private MeltaTro.Data.March march;

	private Rally rally;

	/// <summary>
	/// Tint applied to the portrait material, together with zero saturation, whenever the hero is
	/// shown as not deployable; see SetHeroImageStatus.
	/// </summary>
	private static Color HeroImageUnavailableColour = new Color(0.41f, 0.49f, 0.74f);

	/// <summary>
	/// Pending-countdown flags: a Show*Panel method sets one, OnEnable starts the matching
	/// coroutine and clears the flag, and Reset clears all three.
	/// </summary>
	private bool startCapturedTimer;

	private bool startHospitalisedTimer;

	private bool startDeployedTimer;

	/// <summary>
	/// Starts at most one countdown, checking captured, then hospitalised, then deployed. It reads
	/// march, so Init must have run first. The hero passed on is read from the owner at enable
	/// time, and the captured countdown can look a hero up later if that value is null.
	/// </summary>
	private void OnEnable()
	{
		MeltaTro.Data.Player owner = march.GetOwner();
		MeltaTro.Data.Hero hero = owner.GetHero();
		if (startCapturedTimer)
		{
			StartCoroutine(RefreshReleaseTimer(hero));
			startCapturedTimer = false;
		}
		else if (startHospitalisedTimer)
		{
			StartCoroutine(RefreshReviveTimer(hero));
			startHospitalisedTimer = false;
		}
		else if (startDeployedTimer)
		{
			StartCoroutine(RefreshReturnTimer(hero));
			startDeployedTimer = false;
		}
	}

	/// <summary>
	/// MarchDeployHeroTimePanel calls this once its countdown has passed, so the view follows the
	/// hero's new state.
	/// </summary>
	public void Refresh()
	{
		Init(march, rally);
	}

	/// <summary>
	/// Intent is tested before hero location, so assist and rally marches never show hero state.
	/// Example: a Gather march whose owner's hero is in Hospital gets the hospitalised view, the
	/// killed icon and a dimmed portrait. A hero with none of the tested locations gets the
	/// stationed view when the staging city has no deployable hero, and the available view
	/// otherwise.
	/// </summary>
	public void Init(MeltaTro.Data.March march, Rally rally = null)
	{
		this.march = march;
		this.rally = rally;
		MeltaTro.Data.Player owner = march.GetOwner();
		MeltaTro.Data.City stagingCity = march.GetStagingCity();
		HeroLocationType heroLocation = owner.GetHeroLocation();
		MeltaTro.Data.Hero hero = owner.GetHero();
		MeltaTro.Data.Hero deployableHero = stagingCity.GetDeployableHero();
		// The checkbox starts from whether the march already carries the hero, independent of
		// which view follows.
		SetCheckboxChecked(march.HasHero());
		SetHeroPortrait(hero);
		// Runs after the portrait is set and before the branch: it hides every view and clears the
		// countdown flags, so only the chosen branch's view and flag remain.
		Reset();
		if (march.Intent == MarchIntent.Assist)
		{
			ShowAssistPanel();
		}
		else if (march.Intent == MarchIntent.JoinRally)
		{
			ShowRallyPanel();
			// JoinRally marches need a non-null rally here, since UpdateRallyPanel reads it
			// straight away.
			UpdateRallyPanel(rally);
		}
		else if (heroLocation == HeroLocationType.Unknown)
		{
			noHeroLabel.gameObject.SetActive(true);
		}
		else if (heroLocation == HeroLocationType.Captured)
		{
			ShowHeroCapturedPanel(hero);
		}
		else if (heroLocation == HeroLocationType.Hospital)
		{
			ShowHeroHospitalisedPanel(hero);
		}
		else if (heroLocation == HeroLocationType.March)
		{
			ShowHeroDeployedPanel(hero);
		}
		else if (deployableHero == null)
		{
			ShowHeroStationedPanel(hero);
		}
		else
		{
			ShowHeroAvailablePanel();
		}
	}

	private void ShowHeroAvailablePanel()
	{
		heroAvailableContainer.SetActive(true);
		SetHeroImageStatus(enabled: true);
	}

	private void ShowHeroDeployedPanel(MeltaTro.Data.Hero hero)
	{
		heroDeployedContainer.SetActive(true);
		startDeployedTimer = true;
		SetHeroImageStatus(enabled: false);
	}

	/// <summary>
	/// The label is the city's display name for a home city; otherwise it is the outpost_text
	/// entry, a space, and the name.
	/// </summary>
	private void ShowHeroStationedPanel(MeltaTro.Data.Hero hero)
	{
		heroStationedContainer.SetActive(true);
		MeltaTro.Data.City city = hero.Structure.City;
		if (city.IsHome())
		{
			heroStationedLocationLabel.text = hero.Structure.City.GetDisplayName();
		}
		else
		{
			heroStationedLocationLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + hero.Structure.City.GetDisplayName();
		}
		SetHeroImageStatus(enabled: false);
	}

	/// <summary>
	/// Shows the hospital countdown view with the killed icon; the countdown itself only starts in
	/// OnEnable.
	/// </summary>
	private void ShowHeroHospitalisedPanel(MeltaTro.Data.Hero hero)
	{
		heroHospitalisedContainer.SetActive(true);
		startHospitalisedTimer = true;
		SetHeroImageStatus(enabled: false);
		heroKilledIcon.gameObject.SetActive(true);
	}

	private void ShowHeroCapturedPanel(MeltaTro.Data.Hero hero)
	{
		heroCapturedContainer.SetActive(true);
		startCapturedTimer = true;
		SetHeroImageStatus(enabled: false);
		heroCapturedIcon.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows only the no-hero label, with the portrait at full colour.
	/// </summary>
	private void ShowHeroNotRecruitedPanel()
	{
		noHeroLabel.gameObject.SetActive(true);
		SetHeroImageStatus(enabled: true);
	}

	/// <summary>
	/// Hides the portrait and both dividers that Reset just made visible, leaving the rally
	/// capacity bar.
	/// </summary>
	private void ShowRallyPanel()
	{
		heroPortrait.gameObject.SetActive(false);
		topDivider.gameObject.SetActive(false);
		bottomDivider.gameObject.SetActive(false);
		rallyContainer.SetActive(true);
	}

	/// <summary>
	/// Used space is the rally's current units plus the amount on the slider controller. Example:
	/// capacity 1000, 400 units in the rally and 300 chosen gives the text 700/1000, and passes
	/// capacity 1000 with 300 empty to UpdateProgressSlider.
	/// </summary>
	public void UpdateRallyPanel(Rally rally)
	{
		long unitCount = rally.GetUnitCount();
		long rallyCapacity = rally.GetRallyCapacity();
		long totalAmount = sliderController.GetTotalAmount();
		long usedSpace = unitCount + totalAmount;
		long emptySpace = rallyCapacity - usedSpace;
		rallyCapacityValue.text = TextUtils.DisplayShortenedValue(usedSpace) + "/" + TextUtils.DisplayShortenedValue(rallyCapacity);
		rallyCapacitySlider.value = UnityUtils.UpdateProgressSlider(rallyCapacity, emptySpace);
	}

	private void ShowAssistPanel()
	{
		heroPortrait.gameObject.SetActive(false);
		topDivider.gameObject.SetActive(false);
		bottomDivider.gameObject.SetActive(false);
		assistContainer.SetActive(true);
	}

	/// <summary>
	/// With no city yet, the bar is emptied and the calculating text is shown. Otherwise it does
	/// the same sum as UpdateRallyPanel with the city's stationed units and station capacity.
	/// Example: 200 stationed, 150 chosen and capacity 500 gives 350/500 with 150 empty.
	/// </summary>
	public void UpdateAssistPanel(MeltaTro.Data.City marchCity)
	{
		if (marchCity == null)
		{
			assistCapacityValue.text = Localization.LanguageContext.GetScriptLanguageEntry("calculating_text");
			assistCapacitySlider.value = 0f;
			return;
		}
		long station_unit_count = marchCity._station_unit_count;
		long station_capacity = marchCity._station_capacity;
		long totalAmount = sliderController.GetTotalAmount();
		long usedSpace = station_unit_count + totalAmount;
		long emptySpace = station_capacity - usedSpace;
		assistCapacityValue.text = TextUtils.DisplayShortenedValue(usedSpace) + "/" + TextUtils.DisplayShortenedValue(station_capacity);
		assistCapacitySlider.value = UnityUtils.UpdateProgressSlider(station_capacity, emptySpace);
	}

	/// <summary>
	/// Matches the target player's cities against the unique id of the march's destination city. It
	/// then fills the assist bar from that city's stationed units and capacity, using the same sum
	/// as UpdateAssistPanel.
	/// </summary>
	private void AssistPlayerLoaded(MeltaTro.Data.Player targetPlayer)
	{
		long uniqueId = MarchValidationUtils.GetDestinationCity(march).city.UniqueIdObject.GetUniqueId();
		MeltaTro.Data.City city = null;
		foreach (MeltaTro.Data.City candidateCity in targetPlayer.GetCities())
		{
			if (candidateCity.UniqueIdObject.GetUniqueId() == uniqueId)
			{
				city = candidateCity;
				break;
			}
		}
		long station_unit_count = city._station_unit_count;
		long station_capacity = city._station_capacity;
		long totalAmount = sliderController.GetTotalAmount();
		long usedSpace = station_unit_count + totalAmount;
		long emptySpace = station_capacity - usedSpace;
		assistCapacityValue.text = TextUtils.DisplayShortenedValue(usedSpace) + "/" + TextUtils.DisplayShortenedValue(station_capacity);
		assistCapacitySlider.value = UnityUtils.UpdateProgressSlider(station_capacity, emptySpace);
	}

	/// <summary>
	/// Removes itself from the sender's PlayerRetrieved event first, so it handles that player at
	/// most once per subscription. Only when the sender owns the march's destination city does it
	/// fill the assist bar and also leave PlayerUpdateEvent.
	/// </summary>
	private void OnPlayerRetrieved(object sender, System.EventArgs e)
	{
		MeltaTro.Data.Player player = sender as MeltaTro.Data.Player;
		MeltaTro.Data.Player.GetContainer(player.UniqueId).PlayerRetrieved -= OnPlayerRetrieved;
		if (MarchValidationUtils.GetDestinationCity(march).player.UniqueId == player.UniqueId)
		{
			AssistPlayerLoaded(player);
			PlayerEvents playerEvents = PlayerEvents.Get();
			if (playerEvents != null)
			{
				playerEvents.PlayerUpdateEvent -= OnPlayerRetrieved;
			}
		}
	}

	/// <summary>
	/// Puts the panel back to its default: every state view and icon hidden, portrait and dividers
	/// shown, and no countdown pending.
	/// </summary>
	private void Reset()
	{
		noHeroLabel.gameObject.SetActive(false);
		heroCapturedContainer.SetActive(false);
		heroHospitalisedContainer.SetActive(false);
		heroStationedContainer.SetActive(false);
		heroDeployedContainer.SetActive(false);
		heroAvailableContainer.SetActive(false);
		assistContainer.SetActive(false);
		rallyContainer.SetActive(false);
		heroCapturedIcon.gameObject.SetActive(false);
		heroKilledIcon.gameObject.SetActive(false);
		heroPortrait.gameObject.SetActive(true);
		topDivider.gameObject.SetActive(true);
		bottomDivider.gameObject.SetActive(true);
		startCapturedTimer = false;
		startHospitalisedTimer = false;
		startDeployedTimer = false;
	}

	/// <summary>
	/// Loops until Unity stops the coroutine, for example when the object is disabled. If no hero
	/// was passed, it retries GetCapturedHero on each tick and keeps the first one found. Example:
	/// ReturnTime 1000 and server time 940 shows a 60-second duration. Zero or less, or no hero,
	/// shows the calculating text.
	/// </summary>
	private IEnumerator RefreshReleaseTimer(MeltaTro.Data.Hero hero)
	{
		while (true)
		{
			long timeRemaining = 0L;
			if (hero != null)
			{
				timeRemaining = hero.ReturnTime - TimerManager.GetServerTimeSeconds();
			}
			else
			{
				hero = GetCapturedHero();
				if (hero != null)
				{
					timeRemaining = hero.ReturnTime - TimerManager.GetServerTimeSeconds();
				}
			}
			heroCapturedTimer.text = ((timeRemaining <= 0) ? Localization.LanguageContext.GetScriptLanguageEntry("calculating_text") : TimeUtils.GetTimeDurationText(timeRemaining));
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Takes the first leader of the first captured entry, or null when the list is null or empty.
	/// </summary>
	private MeltaTro.Data.Hero GetCapturedHero()
	{
		MeltaTro.Data.Hero result = null;
		// Reads the current player's captured list, not the march owner's.
		System.Collections.Generic.List<MeltaTro.Data.CapturedHeroes> networkCapturedHeroes = MeltaTro.Data.Player.GetCurrentPlayer().NetworkCapturedHeroes;
		if (networkCapturedHeroes != null && networkCapturedHeroes.Count > 0)
		{
			MeltaTro.Data.CapturedHeroes capturedHeroes = networkCapturedHeroes[0];
			if (capturedHeroes != null)
			{
				result = capturedHeroes.heroes[0];
			}
		}
		return result;
	}

	/// <summary>
	/// Same once-a-second loop as the release countdown, but it uses the hero as passed and never
	/// looks it up again.
	/// </summary>
	private IEnumerator RefreshReviveTimer(MeltaTro.Data.Hero hero)
	{
		while (true)
		{
			long timeRemaining = hero.ReturnTime - TimerManager.GetServerTimeSeconds();
			heroHospitalisedTimer.text = ((timeRemaining <= 0) ? Localization.LanguageContext.GetScriptLanguageEntry("calculating_text") : TimeUtils.GetTimeDurationText(timeRemaining));
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// The hero march is read once from the current player before the loop; only its stage, intent
	/// and completion time are re-read each tick. In the Interacting stage, an intent other than
	/// Contest, Secure or Gather leaves the stage label as it was. The test is below zero, so a
	/// stage ending exactly now shows a zero duration rather than the calculating text.
	/// </summary>
	private IEnumerator RefreshReturnTimer(MeltaTro.Data.Hero hero)
	{
		MeltaTro.Data.March heroMarch = MeltaTro.Data.Player.GetCurrentPlayer().GetHeroMarch();
		while (true)
		{
			if (heroMarch.Stage == MarchStage.Interacting)
			{
				if (heroMarch.Intent == MarchIntent.Contest)
				{
					heroDeployedStageLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("contesting_text");
				}
				else if (heroMarch.Intent == MarchIntent.Secure)
				{
					heroDeployedStageLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("securing_text");
				}
				else if (heroMarch.Intent == MarchIntent.Gather)
				{
					heroDeployedStageLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("gathering_text");
				}
			}
			else if (heroMarch.Stage == MarchStage.Marching)
			{
				heroDeployedStageLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("travelling_text");
			}
			else if (heroMarch.Stage == MarchStage.Returning)
			{
				heroDeployedStageLabel.text = Localization.LanguageContext.GetScriptLanguageEntry("returning_deployment_text");
			}
			long timeRemaining = heroMarch.StageCompleteTime - TimerManager.GetServerTimeSeconds();
			heroDeployedTimer.text = ((timeRemaining < 0) ? Localization.LanguageContext.GetScriptLanguageEntry("calculating_text") : TimeUtils.GetTimeDurationText(timeRemaining));
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Falls back to the first captured hero; if there is none either, the previous sprite stays.
	/// </summary>
	private void SetHeroPortrait(MeltaTro.Data.Hero hero)
	{
		if (hero == null)
		{
			hero = GetCapturedHero();
		}
		if (hero != null)
		{
			HeroAvatarType avatar = hero.GetAvatar();
			heroPortrait.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatar));
		}
	}

	public void SetCheckboxChecked(bool value)
	{
		checkboxChecked = value;
		if (checkboxChecked)
		{
			heroCheckboxImage.sprite = filledCheckbox;
		}
		else
		{
			heroCheckboxImage.sprite = emptyCheckbox;
		}
	}

	/// <summary>
	/// Sets the portrait material's _Color and _Sat values and swaps the frame. Enabled gives a
	/// white tint, full saturation and the bright frame; otherwise it gives the unavailable tint,
	/// zero saturation and the dim frame.
	/// </summary>
	private void SetHeroImageStatus(bool enabled)
	{
		if (enabled)
		{
			heroPortrait.material.SetColor("_Color", Color.white);
			heroPortrait.material.SetFloat("_Sat", 1f);
			heroPortraitFrame.sprite = avatarFrameBright;
		}
		else
		{
			heroPortrait.material.SetColor("_Color", HeroImageUnavailableColour);
			heroPortrait.material.SetFloat("_Sat", 0f);
			heroPortraitFrame.sprite = avatarFrameDim;
		}
	}

	/// <summary>
	/// Flips the stored state and its sprite; IsHeroIncluded returns the result.
	/// </summary>
	public void OnCheckboxClick()
	{
		SetCheckboxChecked(value: !checkboxChecked);
	}

	public bool IsHeroIncluded()
	{
		return checkboxChecked;
	}
}
