/*
 * Shows the hero card of the invader attack panel: portrait, frame, overlay, rank or status text,
 * name, level and a timer line, all chosen by where the player's hero currently is. Init stores
 * the location and hero, OnEnable renders them through UpdateHero, and each state's style method
 * sets the widgets it uses. The hospital, captured and march states start a one-second repeating
 * invoke that counts down and, once the time runs out or the march is gone, stops itself and asks
 * the main HUD's invader attack panel to refresh. It also implements ISpriteSwapHandler for the
 * captured overlay sprite, so its standard and high-definition versions can be swapped.
 */
using UnityEngine;
using UnityEngine.UI;

using Utils;

using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientFramework.Time;

public class InvaderAttackHeroContainer : MonoBehaviour, ISpriteSwapHandler
{
	public Image heroAvatar;
	public Image heroAvatarFrame;
	public Image heroAvatarOverlay;
	public Text heroLevel;
	public GameObject heroLevelContainer;
	public Text heroRank;
	public Text heroName;
	public GameObject marchTimerContainer;
	public Text marchTimerLabel;
	public Text marchTimerTime;
	/// <summary>
	/// Sprites for the card's states; overlayCaptured is also the one sprite handled by the
	/// sprite-swap methods below.
	/// </summary>
	public Sprite noHeroPortrait;
	public Sprite avatarFrameBright;
	public Sprite avatarFrameDim;
	public Sprite overlayDead;
	public Sprite overlayCaptured;

	private Location location;
	private Hero hero;

	/// <summary>
	/// Tint written into the avatar material whenever the hero is not available; the available and
	/// no-hero states use white instead.
	/// </summary>
	private static Color HeroImageUnavailableColour = new Color(0.41F, 0.49F, 0.74F);

	[Translate("Deployment Time:")]
	public const string marchTime = "invader_march_time";

	[Translate("Release:")]
	public const string releasingTime = "invader_release_time";

	[Translate("Resurrection:")]
	public const string resurrectionTime = "invader_resurrection_time";

	[Translate("Hero Captured")]
	public const string heroCaptured = "invader_hero_captured";

	[Translate("Hero Hospitalized")]
	public const string heroHospitalized = "invader_hero_hospitalized";

	[Translate("Hero Unavailable")]
	public const string heroUnavailable = "invader_hero_unavailable";

	[Translate("Hero Deployed")]
	public const string heroDeployed = "invader_hero_deployed";

	/// <summary>
	/// Each sprite-swap method acts on overlayCaptured only; other sprites are ignored.
	/// </summary>
	public bool HasSprite (Sprite checkSprite)
	{
		return SpriteSwap.HasSprite (checkSprite, overlayCaptured);
	}

	public bool HasHdSprite (UISpriteSwap spriteSwapDetails)
	{
		return SpriteSwap.HasHdSprite (spriteSwapDetails.hdTextureName, overlayCaptured);
	}

	/// <summary>
	/// Replacing by ref updates the field itself, so later StyleHeroCaptured calls show the swapped
	/// sprite.
	/// </summary>
	public void OnSpriteSwap (UISpriteSwap swapDetails, Sprite sprite)
	{
		if (swapDetails.sdSprite == overlayCaptured) {
			SpriteSwap.Replace (sprite, ref overlayCaptured);
		}
	}

	/// <summary>
	/// Returns true only when overlayCaptured holds the given high-definition sprite and has been
	/// switched back to the standard one.
	/// </summary>
	public bool EnsureSdSpriteUsed (UISpriteSwap spriteSwapDetails, Sprite hdSprite)
	{
		if (hdSprite == overlayCaptured) {
			SpriteSwap.ReplaceEditor (spriteSwapDetails.sdSprite, ref overlayCaptured);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Mirror of EnsureSdSpriteUsed: when overlayCaptured holds the standard sprite, it is switched
	/// to the high-definition one.
	/// </summary>
	public bool EnsureHdSpriteUsed (UISpriteSwap spriteSwapDetails, Sprite hdSprite)
	{
		if (spriteSwapDetails.sdSprite == overlayCaptured) {
			SpriteSwap.ReplaceEditor (hdSprite, ref overlayCaptured);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Awake runs before OnEnable, so the avatar already has its own material copy when
	/// SetHeroImageStatus first writes shader values.
	/// </summary>
	public void Awake ()
	{
		Material originalMaterial = heroAvatar.material;
		heroAvatar.material = Instantiate (originalMaterial); // We're using a shader that has 2 properties, so we need it unique per instance
	}

	/// <summary>
	/// Only stores the values; the card is drawn on the next OnEnable or an explicit UpdateHero
	/// call.
	/// </summary>
	public void Init(Location location, Hero hero)
	{
		this.location = location;
		this.hero = hero;
	}
	
	void OnEnable ()
	{
		UpdateHero (location, hero);
	}
	
	/// <summary>
	/// The state comes from the player's hero location, not from the hero argument; a location not
	/// listed leaves the card as it was. The countdown methods read the hero stored by Init, not
	/// this argument.
	/// </summary>
	public void UpdateHero (Location location, Hero hero)
	{
		Player player = Player.GetCurrentPlayer ();
		switch (player.GetHeroLocation ()) {
		case HeroLocationType.PrimaryHeroStructure:
			StyleHeroAvailable (location, hero);
			break;
		case HeroLocationType.Hospital:
			StyleHeroDead (hero);
			break;
		case HeroLocationType.March:
			StyleHeroDeployed (hero.Icon, hero.Level);
			break;
		case HeroLocationType.Captured:
			StyleHeroCaptured (hero);
			break;
		case HeroLocationType.NoHero:
			StyleHeroNoHero ();
			break;
		}
	}
	
	private void StyleHeroAvailable (Location location, Hero hero)
	{
		SetHeroImageStatus(true);
		// The hero's Icon number is cast to HeroAvatarType to look up its thumbnail sprite name.
		heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(((HeroAvatarType)hero.Icon).GetHeroThumbnailAvatarSpriteName());
		heroAvatarOverlay.gameObject.SetActive (false);
		
		// Rank text is derived from the hero's level through its rank prefix.
		HeroRankType heroRankType = EnumUtils.GetHeroRankPrefixFromLevel(hero.Level);
		string heroRankName = GameScene.GetHeroRank(heroRankType);
		heroRank.text = heroRankName;
		heroRank.color = Color.white;
		
		heroName.gameObject.SetActive (true);
		heroName.text = hero.Name;
		
		marchTimerContainer.SetActive (true);
		marchTimerLabel.text = LanguageContext.GetScriptLanguageEntry(marchTime, null);
		// The deployment time is an estimate for a hunt march to this location.
		marchTimerTime.text = GetMarchTime (location, hero);
		heroLevelContainer.SetActive (true);
		heroLevel.text = hero.Level.ToString();
	}
	
	private void StyleHeroDead (Hero hero)
	{
		SetHeroImageStatus(false);
		heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(((HeroAvatarType)hero.Icon).GetHeroThumbnailAvatarSpriteName());
		heroAvatarOverlay.gameObject.SetActive (true);
		heroAvatarOverlay.sprite = overlayDead;

		heroRank.color = TextUtils.inactiveColor;
		heroRank.text = LanguageContext.GetScriptLanguageEntry(heroHospitalized, null);
		heroName.gameObject.SetActive (false);
		
		marchTimerContainer.SetActive (true);
		marchTimerLabel.text = LanguageContext.GetScriptLanguageEntry(resurrectionTime, null);
		// The IsInvoking check keeps repeated UpdateHero calls from starting a second countdown;
		// the first tick runs at once, then every second.
		if(!IsInvoking("SetHospitalisedTime"))
		{
			InvokeRepeating ("SetHospitalisedTime", 0, 1);
		}
		
		heroLevelContainer.SetActive (true);
		heroLevel.text = hero.Level.ToString();
	}
	
	private void StyleHeroDeployed (int heroIcon, int heroLevelValue)
	{
		SetHeroImageStatus(false);
		heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(((HeroAvatarType)heroIcon).GetHeroThumbnailAvatarSpriteName());
		heroAvatarOverlay.gameObject.SetActive (false);
		
		heroRank.color = TextUtils.inactiveColor;
		heroRank.text = LanguageContext.GetScriptLanguageEntry(heroDeployed, null);
		heroName.gameObject.SetActive (false);
		
		marchTimerContainer.SetActive (true);
		// The label depends on the march stage and is refreshed on every tick by
		// SetMarchReturnTime.
		marchTimerLabel.text = GetMarchReturnLabel();
		if(!IsInvoking("SetMarchReturnTime"))
		{
			InvokeRepeating ("SetMarchReturnTime", 0, 1);
		}
		heroLevelContainer.SetActive (true);
		heroLevel.text = heroLevelValue.ToString();
	}
	
	private void StyleHeroCaptured (Hero hero)
	{
		SetHeroImageStatus(false);
		heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(((HeroAvatarType)hero.Icon).GetHeroThumbnailAvatarSpriteName());
		heroAvatarOverlay.gameObject.SetActive (true);
		heroAvatarOverlay.sprite = overlayCaptured;
		
		heroRank.color = TextUtils.inactiveColor;
		heroRank.text = LanguageContext.GetScriptLanguageEntry(heroCaptured, null);
		heroName.gameObject.SetActive (false);
		
		marchTimerContainer.SetActive (true);
		marchTimerLabel.text = LanguageContext.GetScriptLanguageEntry(releasingTime, null);
		if(!IsInvoking("SetReleasedTime"))
		{
			InvokeRepeating ("SetReleasedTime", 0, 1);
		}
		heroLevelContainer.SetActive (true);
		heroLevel.text = hero.Level.ToString();
	}

	private void StyleHeroNoHero ()
	{
		// No hero shows the placeholder portrait at full colour and hides the timer and level
		// rows.
		SetHeroImageStatus(true);
		heroAvatar.sprite = noHeroPortrait;
		heroAvatarOverlay.gameObject.SetActive (false);
		
		heroRank.color = TextUtils.inactiveColor;
		heroRank.text = LanguageContext.GetScriptLanguageEntry(heroUnavailable, null);
		heroName.gameObject.SetActive (false);
		
		marchTimerContainer.SetActive (false);
		heroLevelContainer.SetActive (false);
	}
	
	/// <summary>
	/// Builds a hunt March from the hero's city to the location's coordinates only to ask it for a
	/// duration; the hero is assigned first so the calculation includes it. Without a hero city the
	/// text falls back to an unknown placeholder.
	/// </summary>
	private string GetMarchTime (Location location, Hero hero)
	{
		Player player = Player.GetCurrentPlayer ();
		City city = player.GetHeroCity ();
		if (city != null) {
			March march = March.Create (city, player, location.GetX (), location.GetY (), MarchIntent.Hunt);
			
			march.Hero = hero; 
			
			long marchDuration = march.CalculateMarchDuration ();
			return TimeUtils.GetTimeDurationText(marchDuration);
		} else {
			return LanguageContext.GetScriptLanguageEntry("unknown_text", null);
		}
	}

	/// <summary>
	/// Counts down to hero.ReturnTime in server seconds: a return time of 1000 at server time 940
	/// shows 60 seconds. Zero still shows. Once the value is negative, the repeat stops and the
	/// whole invader attack panel is refreshed, unless the UI controller or its main HUD panel is
	/// missing.
	/// </summary>
	private void SetHospitalisedTime ()
	{
		long secondsRemaining = hero.ReturnTime - TimerManager.GetServerTimeSeconds ();
		if (secondsRemaining >= 0) {
			marchTimerTime.text = TimeUtils.GetTimeDurationText (secondsRemaining); 
		} else {
			if (IsInvoking ("SetHospitalisedTime")) {
				CancelInvoke ("SetHospitalisedTime");
			}
			
			UIController uIController = UIController.GetUIController ();
			if (uIController == null || uIController.mainHudPanel == null) {
				return;
			}
			InvaderAttackPanel invaderAttackPanel = uIController.mainHudPanel.invaderAttackPanel;
			invaderAttackPanel.RefreshPanel ();
			return;
		}
	}

	/// <summary>
	/// Same countdown as SetHospitalisedTime, used for a captured hero's release.
	/// </summary>
	private void SetReleasedTime ()
	{
		long secondsRemaining = hero.ReturnTime - TimerManager.GetServerTimeSeconds ();
		if (secondsRemaining >= 0) {
			marchTimerTime.text = TimeUtils.GetTimeDurationText (secondsRemaining); 
		} else {
			if (IsInvoking ("SetReleasedTime")) {
				CancelInvoke ("SetReleasedTime");
			}

			UIController uIController = UIController.GetUIController ();
			if (uIController == null || uIController.mainHudPanel == null) {
				return;
			}
			InvaderAttackPanel invaderAttackPanel = uIController.mainHudPanel.invaderAttackPanel;
			invaderAttackPanel.RefreshPanel ();
			return;
		}
	}

	/// <summary>
	/// Interacting marches are labelled by intent: contest and secure are named, and any other
	/// intent shows as gathering. A marching stage reads as travelling, and any other stage as
	/// returning.
	/// </summary>
	private string GetMarchReturnLabel ()
	{
		March march = Player.GetCurrentPlayer ().GetHeroMarch ();
		if (march.Stage == MarchStage.Interacting) {
			if (march.Intent == MarchIntent.Contest) {
				return LanguageContext.GetScriptLanguageEntry ("contesting_colon_text", null);
			} else if (march.Intent == MarchIntent.Secure) {
				return LanguageContext.GetScriptLanguageEntry ("securing_colon_text", null);
			} else {
				return LanguageContext.GetScriptLanguageEntry ("gathering_colon_text", null);
			}
		} else if (march.Stage == MarchStage.Marching) {
			return LanguageContext.GetScriptLanguageEntry ("travelling_text", null);
		} else {
			return LanguageContext.GetScriptLanguageEntry ("returning_deployment_colon_text", null);
		}
	}

	/// <summary>
	/// With no hero march left, the timer stops and the panel is refreshed, as it is when the
	/// countdown runs out.
	/// </summary>
	private void SetMarchReturnTime ()
	{
		March march = Player.GetCurrentPlayer().GetHeroMarch ();
		if (march == null) {
			if (IsInvoking ("SetMarchReturnTime")) {
				CancelInvoke ("SetMarchReturnTime");
			}
			
			UIController uIController = UIController.GetUIController();
			if (uIController == null || uIController.mainHudPanel == null) {
				return;
			}
			InvaderAttackPanel invaderAttackPanel = uIController.mainHudPanel.invaderAttackPanel;
			invaderAttackPanel.RefreshPanel ();
			return;
		}

		MarchStage prevMarchStage = march.Stage;
		marchTimerLabel.text = GetMarchReturnLabel ();
		
		// Counts down to the end of the current march stage, not the whole trip.
		long secondsRemaining = march.StageCompleteTime - TimerManager.GetServerTimeSeconds ();
		if (secondsRemaining >= 0) {
			marchTimerTime.text = TimeUtils.GetTimeDurationText (secondsRemaining); 
		} else {
			if (IsInvoking ("SetMarchReturnTime")) {
				CancelInvoke ("SetMarchReturnTime");
			}
			
			UIController uIController = UIController.GetUIController();
			if (uIController == null || uIController.mainHudPanel == null) {
				return;
			}
			InvaderAttackPanel invaderAttackPanel = uIController.mainHudPanel.invaderAttackPanel;
			invaderAttackPanel.RefreshPanel ();
			return;
		}
	}
	
	/// <summary>
	/// Both branches write to the per-instance material made in Awake. Available shows white with
	/// _Sat at 1 and the bright frame; unavailable uses the tint colour, _Sat at 0 and the dim
	/// frame.
	/// </summary>
	private void SetHeroImageStatus (bool enabled)
	{
		if (enabled) {
			heroAvatar.material.SetColor ("_Color", Color.white);
			heroAvatar.material.SetFloat ("_Sat", 1.0F);
			heroAvatarFrame.sprite = avatarFrameBright;
		} else {
			heroAvatar.material.SetColor ("_Color", HeroImageUnavailableColour);
			heroAvatar.material.SetFloat ("_Sat", 0.0F);
			heroAvatarFrame.sprite = avatarFrameDim;
		}
	}
}
