/*
 * Shows the headquarters level-up panel: it fills in stat rows and a horizontal list of new
 * structure allowances, rewards, power and stats for the current headquarters level, then plays
 * one DOTween timeline that zooms, fades and glows each part in turn. Show defers opening until no
 * other activity is running, and then registers the panel as a new activity. On enable, Init fills
 * the texts and creates list elements in scrollingElements, and OpenAnimationInit puts them into
 * their hidden start state before the coroutine builds and plays the timeline. On disable, the
 * created elements are destroyed and the list is cleared, so each opening starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

/// <summary>
/// This panel pops up when the player levels their HQ to show the new
/// structure/stat information available. The
/// panel adds static info about the HQ level and adds a scaling zoom animation.
/// </summary>
public class HeadquartersUpgradePanel : WindowPanel
{
    /// <summary>
    /// Start scales for the open animation; every zoomed or shrunk part is tweened back to
    /// Vector3.one, so a larger value means a stronger zoom-in.
    /// </summary>
    private static Vector3 HeaderZoomedScale = new Vector3(8f, 8f, 1);
    private static Vector3 TextZoomedScale = new Vector3(5f, 5f, 1);
    private static Vector3 UnlockZoomedScale = new Vector3(8f, 8f, 1);
    private static Vector3 GlowSmallScale = new Vector3(0.3f, 0.3f, 1);
    private static Color ClearWhite = new Color(1, 1, 1, 0);
    private static Color YellowGlow = new Color(1, 0.98f, 0.65f, 1);
  
    public GameObject headerObject;
    public Text eventInfo;
    public Text capacityLabel;
    public Text capacityIncrease;
    public Text capacityTotal;
    public Text slotsLabel;
    public Text slotsIncrease;
    public Text slotsTotal;
    public Text headerText;
    public Image leftArrow;
    public Image rightArrow;
    public Image headerBgLeft;
    public Image headerBgRight;
    public Image headerBgGlowLeft;
    public Image headerBgGlowRight;
    public Image headerGlow;
    public Image statsArrow;

    public RectTransform unlockedList;
    public RectTransform scrollview;
    public GameObject scrollingComponent;
    public ScrollRect scrollRect;
    public RectTransform continueButton;

    /// <summary>
    /// Built fresh in each OpenAnimation run; AddUnlockedSequence inserts into it, so it must exist
    /// before that method is called.
    /// </summary>
    private Sequence openSequence;
    /// <summary>
    /// Holds every list element created by the Populate methods, in creation order. Only these
    /// elements are animated, and ClearScrollElements destroys them.
    /// </summary>
    private List<GameObject> scrollingElements = new List<GameObject>();
    /// <summary>
    /// Resting positions read once in Awake. The open animation first moves the list and button to
    /// the same x with y negated, then slides them back to these positions.
    /// </summary>
    private Vector2 unlockedListStartPos;
    private Vector2 buttonStartPos;

    /// <summary>
    /// The key is looked up through LanguageContext in Init, and the headquarters level fills {0}.
    /// </summary>
    [TranslateAttribute("Headquarters is now Level {0}!", false)]
    private static readonly string eventInfoString = "headquarters_upgrade_event_info";

    /// <summary>
    /// Durations in seconds for the timeline; GlowValue is the peak written to the icon material's
    /// "_Val" property.
    /// </summary>
    private const float ZoomInTime = 0.4f;
    private const float GlowFadeInTime = 0.3f;
    private const float GlowFadeOutTime = 0.6f;
    private const float GlowValue = 3f;

    private void Awake()
    {
        // Read before any OnEnable change, so these stay the laid-out positions and not the offset
        // ones.
        unlockedListStartPos = unlockedList.anchoredPosition;
        buttonStartPos = continueButton.anchoredPosition;
    }

    public void OnEnable()
    {
        // Init must run first because it creates the elements that OpenAnimationInit and
        // OpenAnimation iterate; its false result (no headquarters found) is not checked, so the
        // animation still runs on whatever it filled.
        Init();
        HandleScrollingArrows();
        StartCoroutine(SnapScrollRect());

        OpenAnimationInit();
        StartCoroutine(OpenAnimation());
    }

    public void OnDisable()
    {
        ClearScrollElements();
    }

    public void Show()
    {
        var uiController = UIController.GetUIController();
        // During a tutorial the panel is not shown at all, and no later attempt is queued.
        if (uiController.tutorialController.IsTutorialInProgress())
        return;

        if (ActivityManager.HasActivity())
        {
            var am = ActivityManager.GetActivityManager();
            // While another activity is open, showing waits for LastActivityEnded; OnActivityEnded
            // unsubscribes itself once it has shown the panel.
            am.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            this.OnShow();
        }
    }

    private void OnActivityEnded(IActivity source)
    {
        // The event can fire while another activity is still queued, so the handler stays
        // subscribed and retries on the next end event.
        if (ActivityManager.HasActivity())
        {
            return;
        }

        this.OnShow();

        var am = ActivityManager.GetActivityManager();
        am.LastActivityEnded -= OnActivityEnded;
    }

    private void OnShow()
    {
        ActivityManager.NewActivity(this, false);
    }

    private void OpenAnimationInit()
    {
        // Everything starts zoomed, transparent or offset; OpenAnimation tweens each of these
        // back, and anything not reset here would simply pop in.
        headerObject.transform.localScale = HeaderZoomedScale;
        headerGlow.transform.localScale = GlowSmallScale;

        headerBgLeft.color = ClearWhite;
        headerBgRight.color = ClearWhite;
        headerText.color = ClearWhite;
        eventInfo.color = TextUtils.highlightedClearColor;
        eventInfo.transform.localScale = TextZoomedScale;

        capacityLabel.color = ClearWhite;
        capacityIncrease.color = TextUtils.secondary2ClearColor;
        capacityTotal.color = TextUtils.highlightedClearColor;
        capacityTotal.transform.localScale =
            capacityIncrease.transform.localScale =
                capacityLabel.transform.localScale = TextZoomedScale;

        slotsLabel.color = ClearWhite;
        slotsIncrease.color = TextUtils.secondary2ClearColor;
        slotsTotal.color = TextUtils.highlightedClearColor;
        slotsTotal.transform.localScale =
            slotsIncrease.transform.localScale =
                slotsLabel.transform.localScale = TextZoomedScale;

        statsArrow.color = ClearWhite;
        statsArrow.transform.localScale = TextZoomedScale;
        // Negating y puts the list mirrored across its anchor, which gives the slide-in a start
        // point.
        unlockedList.anchoredPosition = new Vector2(unlockedListStartPos.x, -unlockedListStartPos.y);
        // Only elements up to GetNumVisible are hidden, and the same bound is used in
        // OpenAnimation, so hidden and animated elements match. A -1 result skips all of them;
        // elements past the bound keep their prefab look.
        for (int i = 0; i < scrollingElements.Count && i <= GetNumVisible(); i++)
        {
            OpenAnimationInitUnlock(scrollingElements[i].GetComponent<HeadquartersUpgradeAllowanceComponent>());
        }
        continueButton.anchoredPosition = new Vector2(buttonStartPos.x, -buttonStartPos.y);
    }

    private void OpenAnimationInitUnlock(HeadquartersUpgradeAllowanceComponent unlock)
    {
        unlock.container.transform.localScale = UnlockZoomedScale;
        unlock.structureIcon.color = ClearWhite;
        // Each icon gets its own material copy so the "_Sat", "_Val" and "_Color" tweens change
        // only that icon and not the shared material asset.
        unlock.structureIcon.material = Instantiate(unlock.structureIcon.material);
        unlock.quantity.color = TextUtils.highlightedClearColor;
    }

    private IEnumerator OpenAnimation()
    {
        // Waiting a frame lets the layout place the new elements so the unlockedList and button
        // positions are settled before tweening.
        yield return UnityUtils.WaitEndOfFrame; //wait for layout transform to update
        yield return new WaitForSeconds(0.2f); //Wait for screen to transition before starting animation

        float insertTime = 0;
        SoundManager.instance.PlayHQUpgradedSFX();
        openSequence = DOTween.Sequence();
        // Timeline in seconds: header zoom at 0, header text and glow growth at 0.4, glow fade-out
        // and event text at 1.0, capacity row at 1.4, slots at 1.6, list slide at 1.8, and the
        // button plus the first element at 2.2.
        openSequence.AppendInterval(insertTime);
        openSequence.Insert(insertTime, headerObject.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        // Join places a tween at the same start time as the tween added just before it, so these
        // glows begin together with the header zoom.
        openSequence.Join(headerGlow.DOFade(1f, GlowFadeInTime).SetEase(Ease.OutCirc));
        openSequence.Join(headerBgGlowLeft.DOFade(1, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(headerBgGlowRight.DOFade(1, ZoomInTime).SetEase(Ease.OutCirc));
        insertTime += ZoomInTime;
        openSequence.Insert(insertTime, headerGlow.transform.DOScale(Vector3.one, GlowFadeInTime).SetEase(Ease.OutQuad));
        openSequence.Join(headerText.DOFade(1f, GlowFadeInTime).SetEase(Ease.OutQuad));
        // The step uses GlowFadeOutTime (0.6) rather than GlowFadeInTime, which leaves a 0.3 s
        // hold after the 0.3 s glow growth before the second stage starts.
        insertTime += GlowFadeOutTime;
        //2nd stage begins
        openSequence.Insert(insertTime, headerGlow.DOFade(0f, GlowFadeOutTime).SetEase(Ease.InQuad));
        openSequence.Join(
            headerGlow.transform.DOScale(GlowSmallScale, GlowFadeOutTime).SetEase(Ease.InQuad));
        openSequence.Join(headerBgGlowLeft.DOFade(0, GlowFadeOutTime).SetEase(Ease.InQuad));
        openSequence.Join(headerBgGlowRight.DOFade(0, GlowFadeOutTime).SetEase(Ease.InQuad));

        openSequence.Join(headerBgLeft.DOFade(1, GlowFadeInTime).SetEase(Ease.OutQuad));
        openSequence.Join(headerBgRight.DOFade(1, GlowFadeInTime).SetEase(Ease.OutQuad));

        // OnStart plays the impact sound when this tween actually begins on the timeline, not when
        // it is added.
        openSequence.Insert(insertTime, eventInfo.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc)
            .OnStart(() => { SmallImpact(); }));
        openSequence.Join(eventInfo.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));

        insertTime += ZoomInTime;
        // capacity scales up
        openSequence.Insert(insertTime, capacityLabel.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(capacityLabel.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(capacityIncrease.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(capacityIncrease.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(capacityTotal.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(capacityTotal.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(statsArrow.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(statsArrow.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));

        insertTime += 0.2f;
        // slots scale up
        openSequence.Insert(insertTime, slotsLabel.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc)
            .OnStart(() =>
            {
                SmallImpact();
            }));
        openSequence.Join(slotsLabel.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(slotsIncrease.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(slotsIncrease.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(slotsTotal.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(slotsTotal.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        insertTime += 0.2f;

        // Element timing is counted from the end of the list slide (1.8 + 0.4 = 2.2), and elements
        // are spaced 0.2 s apart: element 2 starts at 2.6.
        var insertTimeUnlocks = insertTime;
        // unlocks scale up
        openSequence.Insert(insertTime, unlockedList.DOAnchorPos(unlockedListStartPos, ZoomInTime, false).SetEase(Ease.OutCirc));
        insertTimeUnlocks += ZoomInTime;

        // The same visibility bound as OpenAnimationInit; GetNumVisible is evaluated again on each
        // pass.
        for (int i = 0; i < scrollingElements.Count && i <= GetNumVisible(); i++)
        {
            AddUnlockedSequence(scrollingElements[i].GetComponent<HeadquartersUpgradeAllowanceComponent>(),
                insertTimeUnlocks + (i * 0.2f));
        }

        //button slides in
        openSequence.Insert(insertTimeUnlocks, continueButton.DOAnchorPos(buttonStartPos, ZoomInTime, false).SetEase(Ease.OutCirc));
        openSequence.Play();
    }

    /// <summary>
    /// Adds up element min widths against the UI canvas width and returns the index of the first
    /// element that reaches it. Example: a canvas 1000 wide with 300-wide elements gives running
    /// widths 300, 600, 900, 1200, so it returns 3; the callers' i &lt;= 3 then also covers the
    /// partly visible fourth element. It returns Count if all fit, and -1 if no scene or canvas is
    /// found.
    /// </summary>
    private int GetNumVisible()
    {
        var scene = GameManager.GetSceneManagerHelper().GetScene() as AbstractScene;
        if (scene == null) return -1;
        Canvas canvas = scene.GetUiCanvas();
        if (canvas == null) return -1;

        var canvasRect = canvas.GetComponent<RectTransform>();
        float runningWidth = 0;
        for (int i = 0; i < scrollingElements.Count; i++)
        {
            runningWidth += scrollingElements[i].GetComponent<LayoutElement>().minWidth;
            if (runningWidth >= canvasRect.sizeDelta.x)
            {
                return i;
            }
        }
        return scrollingElements.Count;
    }

    /// <summary>
    /// Per-element timeline from the given start t: zoom and fade in at t, the glow and a
    /// brightened, desaturated yellow tint at t + 0.4, and a return to normal material values at t
    /// + 0.9.
    /// </summary>
    private void AddUnlockedSequence(HeadquartersUpgradeAllowanceComponent unlock, float insertTime)
    {
        // OnComplete plays the reward sound once this element's zoom finishes, in addition to the
        // impact sound at its start.
        openSequence.Insert(insertTime, unlock.container.transform.DOScale(Vector3.one, ZoomInTime).SetEase(Ease.OutCirc).OnStart(() => { SmallImpact(); })
            .OnComplete(() => { OnUnlockedImpact(); }));
        openSequence.Join(unlock.structureIcon.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));
        openSequence.Join(unlock.quantity.DOFade(1f, ZoomInTime).SetEase(Ease.OutCirc));

        insertTime += ZoomInTime;
        openSequence.Insert(insertTime, unlock.glowImage.DOFade(1f, GlowFadeInTime).SetEase(Ease.OutQuad));
        // These target the per-icon material copy made in OpenAnimationInitUnlock; _Sat 0 and _Val
        // 3 are later returned to 1 and 1.
        openSequence.Join(unlock.structureIcon.material.DOFloat(0, "_Sat", GlowFadeInTime));
        openSequence.Join(unlock.structureIcon.material.DOFloat(GlowValue, "_Val", GlowFadeInTime));
        openSequence.Join(unlock.structureIcon.material.DOColor(YellowGlow, "_Color", GlowFadeInTime));
        insertTime += 0.5f;

        openSequence.Insert(insertTime, unlock.glowImage.DOFade(0f, GlowFadeOutTime).SetEase(Ease.InQuad));
        openSequence.Join(unlock.structureIcon.material.DOFloat(1, "_Sat", GlowFadeOutTime));
        openSequence.Join(unlock.structureIcon.material.DOFloat(1, "_Val", GlowFadeOutTime));
        openSequence.Join(unlock.structureIcon.material.DOColor(Color.white, "_Color", GlowFadeOutTime));
    }

    private void OnUnlockedImpact()
    {
        SoundManager.instance.PlayCollectRewardSFX();
    }

    private void SmallImpact()
    {
        SoundManager.instance.PlaySlam2SFX();
    }

    public bool Init()
    {
        // Returns false with nothing populated when the current home has no headquarters.
        Structure structure = Player.GetCurrentHome().GetStructureByBuildingType(StructureType.Headquarters);
        if (structure == null) return false;

        eventInfo.text = String.Format(LanguageContext.GetScriptLanguageEntry(eventInfoString), structure.GetLevel());

        StructureLevel currentLevel = (StructureLevel) structure.GetCurrentLevel();
        // The level before the current one is fetched by index; the helpers below accept a null
        // previous level and then treat every value as new.
        StructureLevel previousLevel = (StructureLevel) structure.GetLevelAt(structure.Level - 1);

        // Element order in the list follows these calls: unlocked structures, then rewards, then
        // stats.
        PopulateCapacity(currentLevel, previousLevel);
        PopulateSlots(currentLevel, previousLevel);

        // Unlocked materials
        List<StructureAllowance> unlockedStructures = GetUnlockedStructures(currentLevel, previousLevel);
        PopulateUnlockedStructures(unlockedStructures);

        // Rewards
        PopulateRewards(structure, currentLevel);

        // Stats
        PopulateStats(currentLevel);

        return true;
    }

    private float ScrollviewWidth()
    {
        float totalWidth = 0;
        // Children without a LayoutElement add nothing to the width.
        foreach (Transform child in scrollview.gameObject.transform)
        {
            var layout = child.GetComponent<LayoutElement>();
            if (layout != null)
            {
                totalWidth += layout.minWidth;
            }
        }
        return totalWidth;
    }

    private void HandleScrollingArrows()
    {
        // Compared against this panel's own width, not the canvas width that GetNumVisible uses.
        var showScrollingArrows = ScrollviewWidth() > gameObject.GetComponent<RectTransform>().rect.width;
        leftArrow.enabled = showScrollingArrows;
        rightArrow.enabled = showScrollingArrows;
    }

    private void PopulateRewards(Structure structure, StructureLevel currentlLevel)
    {
        // Elements are appended in this order: currencies, items, hero XP only when above 0, and
        // power only when the gain over the previous level is positive.
        Reward reward = currentlLevel.Reward;
        List<Currency> currencies = reward.GetCurrencies();
        List<Item> items = reward.GetItems();
        long xpReward = reward.HeroXpGain;

        //Populate currencies
        foreach (Currency currency in currencies)
        {
            var currencyObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = currencyObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.Init(currency);
            scrollingElements.Add(currencyObj);
        }

        //Populate items
        foreach (Item item in items)
        {
            var itemObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = itemObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.Init(item);
            scrollingElements.Add(itemObj);
        }

        //Populate hero xp
        if (xpReward > 0)
        {
            var xpObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = xpObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.InitHeroXP(xpReward);
            scrollingElements.Add(xpObj);
        }

        //Populate power
        ILevel previousLevel = structure.GetLevelAt(structure.Level - 1);
        // Without a previous level the whole PowerGain counts. A drop in power is clamped to 0, so
        // no power element is shown.
        long powerDiff = previousLevel != null ? currentlLevel.PowerGain - previousLevel.GetPowerGain() : currentlLevel.PowerGain;
        long powerGain = Math.Max(powerDiff, 0);
        if (powerGain > 0)
        {
            var powerObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = powerObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.InitPower(powerGain);
            scrollingElements.Add(powerObj);
        }
    }

    private void PopulateStats(StructureLevel currentLevel)
    {
        // The two skipped subtypes are the ones PopulateCapacity and PopulateSlots read for the
        // fixed rows above the list.
        List<Stat> stats = currentLevel.GetStats();
        foreach (Stat stat in stats)
        {
            //Hide stats that we show in capacity and slots
            if (stat.Subtype.Equals("march_maximum") || stat.Subtype.Equals("march_unit_capacity"))
                continue;

            var statObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = statObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.Init(stat);
            scrollingElements.Add(statObj);
        }
    }

    private void PopulateCapacity(StructureLevel currentLevel, StructureLevel previousLevel)
    {
        // The current level's capacity is read without a null check, while the previous level's
        // stat may be missing and then counts as 0.
        long capaValue = (long)currentLevel.GetStatBySubtype("march_unit_capacity").Value;
        long prevCapaValue = 0;
        if ((previousLevel != null) && (previousLevel.GetStatBySubtype("march_unit_capacity") != null))
        {
            prevCapaValue = (long) previousLevel.GetStatBySubtype("march_unit_capacity").Value;
        }

        // Example: 1200 now and 1000 before gives "+200" and "1200"; with no previous level the
        // increase equals the total. A lower value shows as "+" followed by the negative number.
        long capaDiff = capaValue - prevCapaValue;
        capacityIncrease.text = "+" + capaDiff;
        capacityTotal.text = capaValue.ToString();
    }

    private void PopulateSlots(StructureLevel currentLevel, StructureLevel previousLevel)
    {
        // Same steps as PopulateCapacity, using the "march_maximum" stat.
        long slotsValue = (long)currentLevel.GetStatBySubtype("march_maximum").Value;
        long prevSlotsValue = 0;
        if ((previousLevel != null) && (previousLevel.GetStatBySubtype("march_maximum") != null))
        {
            prevSlotsValue = (long)previousLevel.GetStatBySubtype("march_maximum").Value;
        }

        long slotsDiff = slotsValue - prevSlotsValue;
        slotsIncrease.text = "+" + slotsDiff;
        slotsTotal.text = slotsValue.ToString();
    }

    /// <summary>
    /// Get the difference in unlocks between previous and current StructureLevel
    /// </summary>
    private List<StructureAllowance> GetUnlockedStructures(StructureLevel currentLevel, StructureLevel previousLevel)
    {
        List<StructureAllowance> currentAllowances = currentLevel.GetStructureAllowances();
        List<StructureAllowance> previousAllowances = previousLevel != null
            ? previousLevel.GetStructureAllowances()
            : new List<StructureAllowance>();

        List<StructureAllowance> unlockedAllowances = new List<StructureAllowance>();

        foreach (StructureAllowance loopAllowance in currentAllowances)
        {
            // Allowances are matched by TargetSubtype only, and the first match in the previous
            // level is used.
            int indexOfPreviousAllowance = previousAllowances.FindIndex(allowance =>
                allowance.TargetSubtype.Equals(loopAllowance.TargetSubtype));

            // A subtype that is new at this level is added unchanged with its full quantity.
            if (indexOfPreviousAllowance == -1) //not in list
            {
                unlockedAllowances.Add(loopAllowance);
            }
            else
            {
                int previousAmount = previousAllowances[indexOfPreviousAllowance].Quantity;
                int currentAmount = loopAllowance.Quantity;
                // Example: 3 allowed now and 2 before gives a new entry with quantity 1. An equal
                // or smaller count adds nothing, and subtypes present only in the previous level
                // are ignored.
                int difference = currentAmount - previousAmount;

                if (difference > 0)
                {
                    //don't want to modify data, create copy and change quantity of the copy
                    var moldForAllowance = new StructureAllowanceMold();
                    moldForAllowance.quantity = difference;
                    moldForAllowance.target_subtype = loopAllowance.TargetSubtype;
                    unlockedAllowances.Add((StructureAllowance)moldForAllowance);
                }
            }
        }

        return unlockedAllowances;
    }

    private void PopulateUnlockedStructures(List<StructureAllowance> unlockedStructures)
    {
        foreach (StructureAllowance allowance in unlockedStructures)
        {
            var allowanceObj = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollview);
            var unlockComponent = allowanceObj.GetComponent<HeadquartersUpgradeAllowanceComponent>();
            unlockComponent.Init(allowance);
            scrollingElements.Add(allowanceObj);
        }
    }

    private IEnumerator SnapScrollRect()
    {
        // Waiting until the end of the frame lets the layout size the content, so the position set
        // next is applied to the final layout.
        yield return UnityUtils.WaitEndOfFrame; //wait for layout transform to update
        if (scrollRect != null)
        {
            // A normalized position of zero puts a horizontal scroll at its left edge, the start
            // of the list.
            scrollRect.normalizedPosition = Vector2.zero;
        }
    }

    private void ClearScrollElements()
    {
        // Destroy is deferred by Unity to the end of the frame; the list is emptied at once so a
        // later Init starts from no elements.
        foreach (var element in scrollingElements)
        {
            Destroy(element);
        }

        scrollingElements.Clear();
    }

    public void OnContinueButtonClick()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Both overrides return true unconditionally for this panel.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
