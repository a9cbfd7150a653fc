/*
 * Shows a modal hero level-up window that compares the new level's stats with the previous level
 * and plays a timed zoom-and-fade reveal. Show stores the level and either displays at once or,
 * while another activity is open, waits on ActivityManager.LastActivityEnded until none remain.
 * OnShow then fills the texts through Init and registers the panel with ActivityManager. Each time
 * the object is enabled, OpenAnimationInit resets every element to a zoomed, transparent start
 * pose. The OpenAnimation coroutine then builds one DOTween sequence that brings the elements back
 * to full size and alpha in stages, with slam sounds on key beats.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;
using MeltaTro.Scene;


public class HeroLevelUpPanel : WindowPanel
{
    /// <summary>
    /// Start poses for the reveal: elements begin this many times larger and shrink to Vector3.one,
    /// while the glow starts smaller and grows to full size; z stays 1.
    /// </summary>
    private static Vector3 HeaderZoomedScale = new Vector3(8.0f, 8.0f, 1.0f);
    private static Vector3 TextZoomedScale = new Vector3(5.0f, 5.0f, 1.0f);
    private static Vector3 GlowSmallScale = new Vector3(0.3f, 0.3f, 1.0f);
    /// <summary>
    /// White with zero alpha; DOFade only changes alpha, so fading these elements to 1 ends on
    /// opaque white.
    /// </summary>
    private static Color ClearWhite = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    public GameObject headerObject;

    public Text eventInfo;

    public Text heroSkillPointsLabel;
    public Text heroSkillPointsValue;

    public Text headerText;

    public Image heroAvatar;
    public Image heroAvatarFrame;
    public Image headerBgLeft;
    public Image headerBgRight;
    public Image headerBgGlowLeft;
    public Image headerBgGlowRight;
    public Image headerGlow;
    public Image statsDivider;
    public Image statsArrow;

    /// <summary>
    /// Waits at a mirrored position and slides in during the last step of the open sequence.
    /// </summary>
    public RectTransform continueButton;
    /// <summary>
    /// Stat rows are revealed in this order, StatDelayTime apart.
    /// </summary>
    public HeroLevelUpStatComponent attackStat;
    public HeroLevelUpStatComponent defenseStat;
    public HeroLevelUpStatComponent healthStat;
    public HeroLevelUpStatComponent speedStat;
    public HeroLevelUpStatComponent powerStat;
    public HeroLevelUpStatComponent monsterAttackStat;

    /// <summary>
    /// Key looked up through LanguageContext in Init; in the pattern shown in the attribute, {0}
    /// takes the rank-prefixed hero name and {1} the new level.
    /// </summary>
    [TranslateAttribute("{0} is now level {1}!")]
    private static readonly string eventInfoString = "hero_level_up_event_info";

    /// <summary>
    /// Built anew by OpenAnimation on every enable, then played.
    /// </summary>
    private Sequence openSequence;
    /// <summary>
    /// Layout position of the continue button, captured in Awake before OpenAnimationInit moves the
    /// button, so the slide-in returns it to where the layout placed it.
    /// </summary>
    private Vector2 buttonStartPos;
    /// <summary>
    /// Durations in seconds; together with StatDelayTime they set the timeline traced in
    /// OpenAnimation.
    /// </summary>
    private const float ZoomInTime = 0.4f;
    private const float GlowFadeInTime = 0.3f;
    private const float GlowFadeOutTime = 0.6f;
    private const float StatDelayTime = 0.15f;
    private const float GlowValue = 3;

    /// <summary>
    /// Level remembered between Show and the deferred OnShow; -1 until Show first stores one.
    /// </summary>
    private int level = -1;
    /// <summary>
    /// True while subscribed to LastActivityEnded, so repeated Show calls during a pending wait do
    /// not add a second handler.
    /// </summary>
    private bool waitingToDisplay = false;

    private void Awake()
    {
        buttonStartPos = continueButton.anchoredPosition;
    }

    public void Show(int newLevel)
    {
        // A call skipped here, for a destroyed panel, a running tutorial or a panel already on
        // screen, is not queued.
        if(this.IsDestroyed()) return;

        if(UIController.GetUIController().tutorialController.IsTutorialInProgress()) return;

        if(gameObject.activeSelf)
            return;

        // Stored before deciding, so a later Show during the wait replaces the level the deferred
        // display will use.
        level = newLevel;

        // Another activity is open: defer until ActivityManager reports that the last one ended.
        if(ActivityManager.HasActivity())
        {
            if(!waitingToDisplay)
            {
                ActivityManager mgr = ActivityManager.GetActivityManager();
                mgr.LastActivityEnded += OnActivityEnded;
                waitingToDisplay = true;
            }
        }
        else
        {
            OnShow();
        }
    }

    /// <summary>
    /// Runs on each activation, so the reveal replays from the reset pose every time the panel is
    /// opened.
    /// </summary>
    public void OnEnable()
    {
        OpenAnimationInit();
        StartCoroutine(OpenAnimation());
    }

    private void OnActivityEnded(IActivity activity)
    {
        // If an activity still exists, stay subscribed and wait for the next notification.
        if(ActivityManager.HasActivity()) return;

        OnShow();

        // Unsubscribe after showing, so one Show request leads to one display.
        ActivityManager mgr = ActivityManager.GetActivityManager();
        mgr.LastActivityEnded -= OnActivityEnded;
        waitingToDisplay = false;
    }

    private void OnShow()
    {
        // Fill the texts first, then register the panel with ActivityManager.
        Init(level);
        ActivityManager.NewActivity(this, false);
    }

    private void OpenAnimationInit()
    {
        headerObject.transform.localScale = HeaderZoomedScale;
        headerGlow.transform.localScale = GlowSmallScale;

        headerBgLeft.color = ClearWhite;
        headerBgRight.color = ClearWhite;
        headerText.color = ClearWhite;

        eventInfo.color = TextUtils.highlightedClearColor;
        eventInfo.transform.localScale = TextZoomedScale;

        heroAvatar.color = ClearWhite;
        heroAvatar.transform.localScale = TextZoomedScale;
        heroAvatarFrame.color = ClearWhite;
        heroAvatarFrame.transform.localScale = TextZoomedScale;

        heroSkillPointsLabel.color = ClearWhite;
        heroSkillPointsLabel.transform.localScale = TextZoomedScale;
        heroSkillPointsValue.color = TextUtils.highlightedClearColor;
        heroSkillPointsValue.transform.localScale = TextZoomedScale;

        statsDivider.color = ClearWhite;
        statsDivider.transform.localScale = TextZoomedScale;
        statsArrow.color = ClearWhite;
        statsArrow.transform.localScale = TextZoomedScale;

        OpenAnimationInitStat(attackStat);
        OpenAnimationInitStat(defenseStat);
        OpenAnimationInitStat(healthStat);
        OpenAnimationInitStat(speedStat);
        OpenAnimationInitStat(powerStat);
        OpenAnimationInitStat(monsterAttackStat);

        // Mirror the button across the anchor's y axis; for a start position of y = 80 it waits at
        // y = -80, and the final tween slides it back to 80.
        continueButton.anchoredPosition = new Vector2(buttonStartPos.x, -buttonStartPos.y);
    }

    private void OpenAnimationInitStat(HeroLevelUpStatComponent stat)
    {
        stat.label.color = ClearWhite;
        stat.label.transform.localScale = TextZoomedScale;
        stat.increase.color = TextUtils.secondary2ClearColor;
        stat.increase.transform.localScale = TextZoomedScale;
        stat.total.color = TextUtils.highlightedClearColor;
        stat.total.transform.localScale = TextZoomedScale;
    }

    private IEnumerator OpenAnimation()
    {
        // Wait for the end of the frame and a further 0.2 s before building the sequence.
        yield return UnityUtils.WaitEndOfFrame;
        yield return new WaitForSeconds(0.2f);

        var insertTime = 0.0f;

        SoundManager.instance.PlayHQUpgradedSFX();

        openSequence = DOTween.Sequence();

        openSequence.AppendInterval(insertTime);

        // Stage at 0 s: the header shrinks from 8x over 0.4 s while the glows fade in; each Join
        // places its tween at the start time of the tween added before it.
        openSequence.Insert(insertTime, headerObject.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));

        openSequence.Join(headerGlow.DOFade(1.0f, GlowFadeInTime)
            .SetEase(Ease.OutCirc));

        openSequence.Join(headerBgGlowLeft.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(headerBgGlowRight.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        insertTime += ZoomInTime;
        
        // Stage at 0.4 s: the glow grows to full size and the header text fades in over 0.3 s.
        openSequence.Insert(insertTime, headerGlow.transform.DOScale(Vector3.one, GlowFadeInTime)
            .SetEase(Ease.OutQuad));

        openSequence.Join(headerText.DOFade(1.0f, GlowFadeInTime)
            .SetEase(Ease.OutQuad));

        // Adding the fade-out duration puts the next stage at 1.0 s, 0.3 s after the glow finished
        // growing at 0.7 s.
        insertTime += GlowFadeOutTime;

        // Stage at 1.0 s: the glows fade out and shrink back over 0.6 s while the header
        // backgrounds fade in.
        openSequence.Insert(insertTime, headerGlow.DOFade(0.0f, GlowFadeOutTime)
            .SetEase(Ease.InQuad));
        openSequence.Join(headerGlow.transform.DOScale(GlowSmallScale, GlowFadeOutTime)
            .SetEase(Ease.InQuad));

        openSequence.Join(headerBgGlowLeft.DOFade(0.0f, GlowFadeOutTime)
            .SetEase(Ease.InQuad));
        openSequence.Join(headerBgGlowRight.DOFade(0.0f, GlowFadeOutTime)
            .SetEase(Ease.InQuad));

        openSequence.Join(headerBgLeft.DOFade(1.0f, GlowFadeInTime)
            .SetEase(Ease.OutQuad));
        openSequence.Join(headerBgRight.DOFade(1.0f, GlowFadeInTime)
            .SetEase(Ease.OutQuad));

        // The event line zooms in alongside the header fade, with a small slam when it starts.
        openSequence.Insert(insertTime, eventInfo.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(eventInfo.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        insertTime += ZoomInTime;

        // Stage at 1.4 s: avatar and frame zoom in; the big slam plays when the scale tween
        // completes, at 1.8 s.
        openSequence.Insert(insertTime, heroAvatar.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc)
            .OnComplete(() =>
            {
                BigImpact();
            }));
        openSequence.Join(heroAvatar.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(heroAvatarFrame.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(heroAvatarFrame.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        insertTime += ZoomInTime;

        openSequence.Insert(insertTime, heroSkillPointsLabel.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(heroSkillPointsLabel.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(heroSkillPointsValue.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(heroSkillPointsValue.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        // From here stages are only 0.15 s apart, so the rows overlap: divider at 1.95 s, then
        // attack 2.10, defense 2.25, health 2.40, speed 2.55, power 2.70 and monster attack 2.85
        // s.
        insertTime += StatDelayTime;

        openSequence.Insert(insertTime, statsDivider.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(statsDivider.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        insertTime += StatDelayTime;

        AddStatAnimation(attackStat, insertTime);

        insertTime += StatDelayTime;
        
        AddStatAnimation(defenseStat, insertTime);

        insertTime += StatDelayTime;

        AddStatAnimation(healthStat, insertTime);

        // Joined after the health row's last tween, so the arrow animates with that row at 2.40 s.
        openSequence.Join(statsArrow.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(statsArrow.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));

        insertTime += StatDelayTime;

        AddStatAnimation(speedStat, insertTime);

        insertTime += StatDelayTime;

        AddStatAnimation(powerStat, insertTime);

        insertTime += StatDelayTime;

        AddStatAnimation(monsterAttackStat, insertTime);

        // The button slides in at 3.25 s, when the last stat row (2.85 + 0.4 s) has finished.
        insertTime += ZoomInTime;

        openSequence.Insert(insertTime, continueButton.DOAnchorPos(buttonStartPos, ZoomInTime)
            .SetEase(Ease.OutCirc));

        openSequence.Play();
    }

    /// <summary>
    /// Zooms and fades a stat row's three texts together from insertTime, with a small slam at its
    /// start; openSequence must already exist.
    /// </summary>
    private void AddStatAnimation(HeroLevelUpStatComponent stat, float insertTime)
    {
        openSequence.Insert(insertTime, stat.label.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(stat.label.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(stat.increase.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(stat.increase.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(stat.total.transform.DOScale(Vector3.one, ZoomInTime)
            .SetEase(Ease.OutCirc));
        openSequence.Join(stat.total.DOFade(1.0f, ZoomInTime)
            .SetEase(Ease.OutCirc));
    }

    private void BigImpact()
    {
        SoundManager.instance.PlaySlam1SFX();
    }

    private void SmallImpact()
    {
        SoundManager.instance.PlaySlam2SFX();
    }

    /// <summary>
    /// Reads the stats from the mold for Hero.DefaultHeroSubtype, while the name and avatar come
    /// from the current hero.
    /// </summary>
    public void Init(int newLevel)
    {
        Hero hero = Player.GetCurrentHero();
        // Without a hero the texts keep their previous values, and OnShow still registers the
        // panel.
        if(hero == null)
        {
            LogUtils.LogError("HeroLevelUpPanel.Init() hero is null");
            return;
        }

        HeroMold master = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
        // newLevel must be at least 1 and a valid index into levels, since the previous level is
        // read too.
        HeroLevelMold current = master.levels[newLevel];
        HeroLevelMold prev = master.levels[newLevel - 1];

        var rankString = GameScene.GetHeroRank(EnumUtils.GetHeroRankPrefixFromLevel(newLevel));
        var heroName = rankString + " " + hero.GetName();

        eventInfo.text = string.Format(LanguageContext.GetScriptLanguageEntry(eventInfoString), heroName, newLevel);

        var heroAvatarFrameSprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(hero.GetAvatar()));
        heroAvatar.sprite = heroAvatarFrameSprite;

        heroSkillPointsValue.text = current.skill_points.ToString();

        // Each row shows the gain since the previous level and the new total; for example, attack
        // 120 at this level and 100 at the last gives "+20" and "120".
        attackStat.Init(current.GetAttack() - prev.GetAttack(), current.GetAttack());
        defenseStat.Init(current.GetDefense() - prev.GetDefense(), current.GetDefense());
        healthStat.Init(current.GetHealth() - prev.GetHealth(), current.GetHealth());
        speedStat.Init(current.GetSpeed() - prev.GetSpeed(), current.GetSpeed());
        powerStat.Init(current.power - prev.power, current.power);
        monsterAttackStat.Init(current.GetMonsterAttack() - prev.GetMonsterAttack(), current.GetMonsterAttack());
    }

    /// <summary>
    /// Close this panel, then open the hero skill panel from the main HUD if the UI controller
    /// exists.
    /// </summary>
    public void OnContinueButtonClick()
    {
        ActivityManager.Back();

        UIController controller = UIController.GetUIController();
        if(controller != null)
        {
            ActivityManager.Show(controller.mainHudPanel.heroPanel.heroSkillPanel, false);
        }
    }

    public void OnCloseButtonClick()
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
