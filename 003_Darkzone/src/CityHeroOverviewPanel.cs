/*
 * Shows the current player's city summary: the VIP label and star, city power, the hero portrait
 * and level, the XP and energy bars, skill-point badges and a captured or dead overlay. Start
 * fills every element once, and handlers subscribed in OnEnable refresh only the parts each player
 * event touches. Most hero lookups fall back from the player's own hero to the hero held by an
 * enemy, so a captured hero still shows its portrait, level and bars. Skill points and status read
 * only the own hero. StyleSliders and SetHeroImageStatus switch between the normal and greyed
 * looks, and only UpdateHeroStatus drives them.
 */
using System;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using DG.Tweening;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using static MeltaTro.Data.Hero;

public class CityHeroOverviewPanel : MonoBehaviour
{
    // UI Components
    public Image heroImage;
    public Image heroLevelImage;
    public Text heroLevelText;
    public Text cityPowerText;
    public Text cityVIPLevel;
    public Image cityVIPStar;
    public Image cityVIPButtonBackground;
    public GameObject glowPrefab;
    public Sprite activeButtonBG;
    public Sprite inActiveButtonBG;
    public GameObject stateOverlay;
    public Image stateSprite;
    public GameObject vipLevelUpToastPrefab;
    public GameObject shineOverlay;
    public RectMask2D noHeroMask;
    public Image heroExpIcon;
    public Image heroEnergyIcon;
    public Slider heroExpSlider;
    public Image heroExpSliderBackground;
    public Image heroExpSliderFill;
    public RectTransform heroExpSliderFillRectTransform;
    public Slider heroEnergySlider;
    public Image heroEnergySliderBackground;
    public Image heroEnergySliderFill;
    public RectTransform heroEnergySliderFillRectTransform;
    public GameObject generalSkillPointContainer;
    public Text generalSkillPointValue;
    public GameObject invaderSkillPointContainer;
    public Text invaderSkillPointValue;
    public Material heroImageMaterial;
  
    /// <summary>
    /// Unity calls Start after the first OnEnable, so the event handlers may already be attached;
    /// with no current player nothing is filled and the prefab's defaults stay.
    /// </summary>
    public void Start()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null) return;
        UpdateVip(player);
        UpdatePower(player);
        UpdateHero(player);
        UpdateHeroSkillPoints(player);
        UpdateHeroStatus(player);
        UpdateHeroImage(player);
    }
    /// <summary>
    /// CostUtils.LargeValueFormat turns the raw power number into display text.
    /// </summary>
    private void UpdatePower(Player player)
    {
        cityPowerText.text = CostUtils.LargeValueFormat(player.Power);
    }
    /// <summary>
    /// Both branches write the same label from GetDisplayVipLevel, so a level-0 player still sees a
    /// label. Only a raw VIP level of 0 hides the star and switches to the inactive background.
    /// </summary>
    private void UpdateVip(Player player)
    {
        if (player == null)
        {
            return;
        }
        int vipLevel = player.GetVipLevel();
        
        if (vipLevel == 0)
        {
            cityVIPStar.gameObject.SetActive(false);
            cityVIPButtonBackground.sprite = inActiveButtonBG;
            cityVIPLevel.text = LanguageContext.GetScriptLanguageEntry(vipCapitals) + " " + player.GetDisplayVipLevel();
            return;
        }
        
        cityVIPStar.gameObject.SetActive(true);
        cityVIPButtonBackground.sprite = activeButtonBG;
        cityVIPLevel.text = LanguageContext.GetScriptLanguageEntry(vipCapitals) + " " + player.GetDisplayVipLevel();
    }
    /// <summary>
    /// Localization key that UpdateVip looks up through LanguageContext; the attribute carries its
    /// default text.
    /// </summary>
    [Translate ("VIP", false)]public const string vipCapitals = "vip_capitals";
    /// <summary>
    /// Grey replaces the energy icon tint and both fill colors while the hero is unavailable;
    /// energyColor is the tint used when the hero is active.
    /// </summary>
    private static Color greyColor = new Color(0.478f, 0.522f, 0.608f);
    private static Color energyColor = new Color(0.11f, 0.831f, 0.824f);
    [Translate ("?", false)]public const string questionMark = "question_mark";
    /// <summary>
    /// The punch and the glow share GlowDuration, so the glow object is destroyed at 0.6 s, just as
    /// the 0.6 s punch ends.
    /// </summary>
    private static Vector3 PunchScale = new Vector3(1.01f, 1.01f, 1.01f);
    private static float GlowDuration = 0.6f;
    /// <summary>
    /// The level text is refreshed first. noHeroMask is on only when the player has neither an own
    /// nor a captured hero, and both bars then hide themselves because they receive a null hero.
    /// </summary>
    private void UpdateHero(Player player)
    {
        this.UpdateHeroLevel(player);
        Hero playerHero = player.GetHero() ?? player.GetHeroCapturedByEnemy();
        noHeroMask.enabled = playerHero == null;
        UpdateHeroExperienceSlider(playerHero);
        UpdateHeroEnergySlider(playerHero);
    }
    /// <summary>
    /// With no Controller the level shows "?" and the level image keeps its state. The punch plays
    /// whenever the shown text differs from the hero's level, and that includes the first fill,
    /// e.g. text "4" with level 5. The method ends by refreshing skill points, so a level change
    /// also updates the badges.
    /// </summary>
    private void UpdateHeroLevel(Player player)
    {
        if (player == null)
        {
            return;
        }        
        if(player.Controller == null)
        {
            heroLevelText.text = "?";
            return;
        }
        
        Hero playerHero = player.GetHero() ?? player.GetHeroCapturedByEnemy();
        heroLevelImage.gameObject.SetActive(playerHero != null);
        if (playerHero != null)
        {
            if (!heroLevelText.text.Equals(playerHero.Level.ToString()))
            {
                HeroLevelUpPlayer();
            }
            heroLevelText.text = playerHero.Level.ToString();
        }
        UpdateHeroSkillPoints(player);
    }

    /// <summary>
    /// The scale is reset before the punch and again on completion, so overlapping punches do not
    /// leave the image enlarged. Vibrato 0 and elasticity 0.5 are DOPunchScale parameters. The glow
    /// is parented to the level image and removed after GlowDuration.
    /// </summary>
    private void HeroLevelUpPlayer()
    {
        heroLevelImage.transform.localScale = Vector3.one;
        heroLevelImage.transform.DOPunchScale(PunchScale, GlowDuration, 0, 0.5f).OnComplete(() => heroLevelImage.transform.localScale = Vector3.one);
        GameObject glow = UnityUtils.InstantiateFromPrefab(glowPrefab.gameObject, heroLevelImage.transform);
        Destroy(glow, GlowDuration);
    }
    /// <summary>
    /// Only a present hero changes the sprite; with no hero the old sprite stays. The opaque white
    /// color makes the portrait fully visible in its sprite's own colors.
    /// </summary>
    private void UpdateHeroImage(Player player)
    {
        Hero hero = player.GetHero();
        if (hero == null)
        {
            hero = player.GetHeroCapturedByEnemy();
        }
        
        if (hero != null)
        {
            HeroAvatarType avatarType = hero.GetAvatar();
            heroImage.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatarType));
            Image image = heroImage.GetComponent<Image>();
            image.color = new Color(1f,1f,1f,1f);
        }
    }
    
    /// <summary>
    /// Only the own hero is read, so a hero held by an enemy shows no badges. The shine appears
    /// when either count is above zero. Each badge text is written only while its container is
    /// active, so a hidden badge keeps its last number; e.g. 2 general and 0 invader points shows
    /// the general badge reading 2 and hides the other.
    /// </summary>
    public void UpdateHeroSkillPoints(Player player)
    {
        Hero playerHero = player.GetHero();
        if(playerHero != null)
        {
            int generalSkillPoints = playerHero.GetAvailableGeneralSkillPoints();
            int invaderSkillPoints = playerHero.GetAvailableMonsterSkillPoints();
            
            shineOverlay.SetActive(generalSkillPoints>0 || invaderSkillPoints>0);

            generalSkillPointContainer.SetActive(generalSkillPoints > 0);
            if (generalSkillPointContainer.activeSelf)
            {
                generalSkillPointValue.text = generalSkillPoints.ToString();
            }

            invaderSkillPointContainer.SetActive(invaderSkillPoints > 0);
            if (invaderSkillPointContainer.activeSelf)
            {
                invaderSkillPointValue.text = invaderSkillPoints.ToString();
            }
        }
        else
        {
            shineOverlay.SetActive(false);

            generalSkillPointContainer.SetActive(false);
            invaderSkillPointContainer.SetActive(false);
        }
    }
    
    /// <summary>
    /// Subscriptions mirror OnDisable so a disabled panel receives no updates. If
    /// PlayerEvents.Get() returns null here, the panel stays unsubscribed until the next enable.
    /// </summary>
    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.VipEvent += OnVipChanged;
            playerEvents.PowerChangedEvent += OnPowerChanged;
            playerEvents.HeroEvent += OnHeroChanged;
            playerEvents.HeroXpChangedEvent += OnXpChanged;
            playerEvents.HeroEnergyChangedEvent += OnEnergyChanged;
            playerEvents.HeroSkillEvent += OnHeroSkillChanged;
        }
    }
    
    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.VipEvent -= OnVipChanged;
            playerEvents.PowerChangedEvent -= OnPowerChanged;
            playerEvents.HeroEvent -= OnHeroChanged;
            playerEvents.HeroXpChangedEvent -= OnXpChanged;
            playerEvents.HeroEnergyChangedEvent -= OnEnergyChanged;
            playerEvents.HeroSkillEvent -= OnHeroSkillChanged;
        }
    }
    
    /// <summary>
    /// The explicit cast throws on any other EventArgs type; a null argument passes the cast and is
    /// stopped by the check below.
    /// </summary>
    private void OnHeroChanged(object sender, EventArgs e)
    {
        if (this.IsDestroyed()) return;
        HeroEventArgs heroEvent = (HeroEventArgs) e;

        if(heroEvent == null)
        {
            return;
        }

        // Recruited redoes the level, bars, portrait and status. LevelUp redoes the level and
        // bars, and AvatarUpdate redoes only the portrait. The six life-state changes redo the
        // overlay and skill points, and any other type is ignored.
        switch (heroEvent.EventType)
        {
            case HeroEventArgs.HeroEventType.Recruited:
                UpdateHero(Player.GetCurrentPlayer());
                UpdateHeroImage(Player.GetCurrentPlayer());
                UpdateHeroStatus(Player.GetCurrentPlayer());
                break;
            case HeroEventArgs.HeroEventType.LevelUp:
                UpdateHero(Player.GetCurrentPlayer());
                break;
            case HeroEventArgs.HeroEventType.AvatarUpdate:
                UpdateHeroImage(Player.GetCurrentPlayer());
                break;
            case HeroEventArgs.HeroEventType.Executed:
            case HeroEventArgs.HeroEventType.Died:
            case HeroEventArgs.HeroEventType.Revived:
            case HeroEventArgs.HeroEventType.Captured:
            case HeroEventArgs.HeroEventType.Released:
            case HeroEventArgs.HeroEventType.Rescued:
                UpdateHeroStatus(Player.GetCurrentPlayer());
                UpdateHeroSkillPoints(Player.GetCurrentPlayer());
                break;
        }
    }
    
    /// <summary>
    /// There are four cases. No own hero with a CommandPost at home gives the captured overlay and
    /// greys the portrait and bars. No own hero without a CommandPost clears the overlay but leaves
    /// the bar styling as it was. An own hero placed in a MedicalBay gives the dead overlay.
    /// Otherwise everything is shown active.
    /// </summary>
    private void UpdateHeroStatus(Player player)
    {
        Hero playerHero = player.GetHero();
        if (playerHero == null)
        {
            City playerHome = player.GetHome();
            if (playerHome.HasStructure(EnumUtils.GetStructureSubtype(StructureType.CommandPost)))
            {
                Image image = stateOverlay.GetComponent<Image>();
                image.sprite = ResourceManager.GetHeroOverlaySpriteResource("hero_status_captured");
                stateOverlay.gameObject.SetActive(true);
                SetHeroImageStatus(false);
                StyleSliders(false);
            }
            else
            {
                stateOverlay.gameObject.SetActive(false);
                SetHeroImageStatus(true);
            }
        }
        else if (playerHero.Structure != null && playerHero.Structure.StructureType == StructureType.MedicalBay)
        {
            Image image = stateOverlay.GetComponent<Image>();
            image.sprite = ResourceManager.GetHeroOverlaySpriteResource("hero_status_dead");
            stateOverlay.gameObject.SetActive(true);
            SetHeroImageStatus(false);
            StyleSliders(false);
        }
        else
        {
            stateOverlay.gameObject.SetActive(false);
            SetHeroImageStatus(true);

            StyleSliders(true);
        }
    }

    public Sprite heroExpSliderBackgroundSprite;
    public Sprite heroEnergySliderBackgroundSprite;
    public Sprite heroInactiveSliderBackgroundSprite;

    public Sprite heroExpSliderFillSprite;
    public Sprite heroEnergySliderFillSprite;

    public Sprite heroExpActiveIcon;
    public Sprite heroExpInactiveIcon;
    
    /// <summary>
    /// The inactive style greys the energy icon and both fills, gives both backgrounds the one
    /// inactive sprite, clears the fill sprites and sets the fill rects' sizeDelta to zero. The
    /// active style restores 8x8 fills and the configured sprites.
    /// </summary>
    private void StyleSliders(bool isHeroAvailable)
    {
        heroExpIcon.sprite = isHeroAvailable ? heroExpActiveIcon : heroExpInactiveIcon;
        heroEnergyIcon.color = isHeroAvailable ? energyColor : greyColor;

        heroExpSliderBackground.sprite = isHeroAvailable ? heroExpSliderBackgroundSprite : heroInactiveSliderBackgroundSprite;
        heroEnergySliderBackground.sprite = isHeroAvailable ? heroEnergySliderBackgroundSprite : heroInactiveSliderBackgroundSprite;

        heroEnergySliderFillRectTransform.sizeDelta = isHeroAvailable ? new Vector2(8f, 8f) : Vector2.zero;
        heroExpSliderFill.sprite = isHeroAvailable ? heroExpSliderFillSprite : null;
        heroExpSliderFill.color = isHeroAvailable ? Color.white : greyColor;
        heroExpSliderFillRectTransform.sizeDelta = isHeroAvailable ? new Vector2(8f, 8f) : Vector2.zero;
        heroEnergySliderFill.sprite = isHeroAvailable ? heroEnergySliderFillSprite : null;
        heroEnergySliderFill.color = isHeroAvailable ? Color.white : greyColor;
    }

    /// <summary>
    /// A level-up plays the sound and shows the toast before the label refresh; every other VIP
    /// event only refreshes the label and star.
    /// </summary>
    private void OnVipChanged(object sender, System.EventArgs e)
    {
        VipEventArgs vipEvent = (VipEventArgs) e;
        if (vipEvent.eventType == VipEventType.VipLevelUp)
        {
            HandleVipLevelUp();
        }
        this.UpdateVip(Player.GetCurrentPlayer());
    }

    /// <summary>
    /// The toast is instantiated on the first level-up and kept in vipLevelUpToast. On each
    /// level-up it is re-initialized with the display level and handed to ToastAreaPanel.
    /// </summary>
    private void HandleVipLevelUp()
    {
        SoundManager.instance.PlayVIPLevelUpVoiceFX();
        if(vipLevelUpToast == null)
        {
            vipLevelUpToast = Instantiate(vipLevelUpToastPrefab);
        }

        VIPLevelUpToastPanel toastPanel = vipLevelUpToast.GetComponent<VIPLevelUpToastPanel>();
        Player player = Player.GetCurrentPlayer();
        int vipLevel = player.GetDisplayVipLevel();
        toastPanel.Init(vipLevel);
        ToastAreaPanel.BeginDisplay(toastPanel);
    }

    private GameObject vipLevelUpToast;

    private void OnPowerChanged(object sender, System.EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            this.UpdatePower(player);
        }
    }

    /// <summary>
    /// Uses the same own-or-captured fallback as UpdateHero, so XP keeps updating while the hero is
    /// held by an enemy.
    /// </summary>
    private void OnXpChanged(object sender, System.EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        
        Hero playerHero = player.GetHero() ?? player.GetHeroCapturedByEnemy();
        this.UpdateHeroExperienceSlider(playerHero);
    }

    private void OnEnergyChanged(object sender, System.EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        Hero playerHero = player.GetHero() ?? player.GetHeroCapturedByEnemy();
        this.UpdateHeroEnergySlider(playerHero);
    }

    /// <summary>
    /// The maximum comes from the player's "hero_max_energy" stat, truncated to int, or 0 when the
    /// stat is missing. The current energy and that maximum go to HeroUtils.UpdateHeroXPSlider for
    /// the fill value.
    /// </summary>
    private void UpdateHeroEnergySlider(Hero hero)
    {
        if (hero == null)
        {
            heroEnergySlider.gameObject.SetActive(false);
            return;
        }

        heroEnergySlider.gameObject.SetActive(true);
        var maxEnergyStat = Player.GetCurrentPlayer().CalculateStat("hero_max_energy");
        int energy = maxEnergyStat != null ? (int) maxEnergyStat.CalculateValue() : 0;
        float sliderFillValue = HeroUtils.UpdateHeroXPSlider(hero.Energy, energy);
        heroEnergySlider.value = sliderFillValue;
    }

    /// <summary>
    /// At or above the max level the bar is pinned full. Otherwise progress within the level is the
    /// span minus what remains: thresholds 1000 and 1500 give a span of 500, and 200 remaining
    /// gives 300 earned, so 300 of 500 goes to HeroUtils.UpdateHeroXPSlider.
    /// </summary>
    private void UpdateHeroExperienceSlider(Hero hero)
    {
        if(hero == null)
        {
            heroExpSlider.gameObject.SetActive(false);
            return;
        }

        heroExpSlider.gameObject.SetActive(true);
        if (hero.Level >= hero.GetMaxLevel())
        {
            heroExpSlider.value = 1.0f;
            return;
        }

        long xpCurrentLevel = hero.GetXpCurrent();
        long xpNextLevel = hero.GetXpNext();
        long xpLevelDifference = xpNextLevel - xpCurrentLevel;
        long xpRemaining = hero.GetXpRemaining();
        long xpRewarded = xpLevelDifference - xpRemaining;
        float sliderFillValue = HeroUtils.UpdateHeroXPSlider(xpRewarded, xpLevelDifference);
        heroExpSlider.value = sliderFillValue;
    }
    
    private void OnHeroSkillChanged(object sender, EventArgs e)
    {
        UpdateHeroSkillPoints(Player.GetCurrentPlayer());
    }
    
    /// <summary>
    /// A null material lets the Image draw with the default UI material; false puts
    /// heroImageMaterial on the portrait for the captured and dead states.
    /// </summary>
    private void SetHeroImageStatus(bool enabled)
    {
        if (enabled)
            heroImage.material = null;
        else
            heroImage.material = heroImageMaterial;
    }
    
    public void OnEnergyTooltipMouseEnter()
    {
    }

    public GameObject energyTooltip;
    
    public void OnEnegrytooltipMouseExit()
    {
    }
}
