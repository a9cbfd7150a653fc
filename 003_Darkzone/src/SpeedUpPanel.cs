/*
 * Drives the speed-up window for one boostable object: a structure upgrade, research, production
 * queue or mission. Init fills in the labels and icon for that object, builds or refreshes the
 * list of speed-up shop rows, and starts a once-per-second UpdateProgress repeat. Each tick
 * refreshes the remaining-time text and slider through the UI controller's panel. It goes back to
 * the previous activity once the timer is missing or expired, and re-checks whether the current
 * player may finish instantly. When that check passes for a structure or research, a free-finish
 * row is placed at the top of the list; its button runs an InstantFinishTask. Disabling destroys
 * that row and stops the repeat, and enabling restarts both.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

public class SpeedUpPanel : WindowPanel
{
    public Text levelString;
    public Text upgradeTypeString;
    public Text nameString;
    public Image objectForSpeedUpImage;
    public Image speedupIconBackground;
    public Image speedupTypeIcon;
    public Slider currentProgress;
    public Text timeRemaining;
    public GameObject panelPrefab;
    public GameObject freePanelPrefab;
    public Transform ScrollView;
    public Sprite squaredBorder;
    public Sprite researchBorder;

    /// <summary>
    /// The object being sped up, which every tick, the free button and the shop rows read. It stays
    /// null until Init, which is why OnEnable checks it before ticking.
    /// </summary>
    private IBoost upgradeable;

    /// <summary>
    /// Built once on the first population and then kept. Later Init calls for other objects only
    /// refresh each existing row's state against the new object.
    /// </summary>
    List<ScrollElementShopBoost> speedUpItems;
    /// <summary>
    /// The spawned free-finish row, or null. HandleVIPCheck spawns only while this is null, which
    /// keeps at most one row alive at a time.
    /// </summary>
    FreeCompleteItemComponent freePanel;

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public void OnCloseButton()
    {
        ActivityManager.Close();
    }


    /// <summary>
    /// Only structures and research can earn the free row; other boost types fall through with
    /// nothing done. Because the check reads the remaining time on every call, a row that was not
    /// offered at Init can still appear on a later tick.
    /// </summary>
    void HandleVIPCheck()
    {
        if (freePanel == null)
        {
            BoostType type = upgradeable.GetBoostType();
            if (type == BoostType.Structure)
            {
                // The cast relies on GetBoostType matching the concrete class of the object.
                Structure station = (Structure)upgradeable;
                Player player = Player.GetCurrentPlayer();
                if (player.CheckInstantFinish(station.GetUpgradeTimeRemaining()))
                {
                    HandleSpawningFreePanel();
                }
            }
            else if (type == BoostType.Research)
            {
                Research research = (Research)upgradeable;
                Player player = Player.GetCurrentPlayer();
                if (player.CheckInstantFinish(research.GetUpgradeTimeRemaining()))
                {
                    HandleSpawningFreePanel();
                }
            }
        }
    }

    /// <summary>
    /// Parents the row under ScrollView next to the shop rows, and SetAsFirstSibling moves it above
    /// them. The lambda reads the freePanel field when clicked, not when added.
    /// </summary>
    void HandleSpawningFreePanel()
    {
        GameObject freePanelGO = UnityUtils.InstantiateFromPrefab(freePanelPrefab, ScrollView);
        freePanel = freePanelGO.GetComponent<FreeCompleteItemComponent>();
        freePanel.freeButton.onClick.AddListener(() => { OnFreeButton(freePanel); });
        freePanel.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// UpdateProgress is called both by name through InvokeRepeating and directly from OnEnable.
    /// Renaming it would silently stop the repeat, since the string would no longer match. When the
    /// remaining time is 0 or less, or there is no timer, the panel closes without refreshing
    /// anything.
    /// </summary>
    public void UpdateProgress()
    {
        if (upgradeable.GetTimer() == null ||
            upgradeable.GetTimer().GetTimeRemaining() <= 0)
        {
            ActivityManager.Back();
            return;
        }

        PopulateInfoPanel();

        //here is where the time to see if the VIP can be shown is -- performed on health check to a degree
        HandleVIPCheck();
    }

    /// <summary>
    /// Cleanup runs first so a free row left from a previous object is not offered for the new one.
    /// </summary>
    public void Init(IBoost upgradeable)
    { 
        Cleanup();

        this.upgradeable = upgradeable;

        BoostType boostType = upgradeable.GetBoostType();
                
        string upgradeText = string.Empty;

        if (boostType == BoostType.Structure)
        {

            upgradeText = LanguageContext.GetScriptLanguageEntry(LanguageDefines.UpgradingTextTag);
            Structure building = (Structure)upgradeable;
            // Shows the level being reached: a structure at level 4 is labelled with level 5.
            int level = building.GetLevel() + 1;

            upgradeTypeString.text = upgradeText;
            levelString.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + level;
            nameString.text = LanguageContext.GetServerLanguageEntry(building.GetName());
        }
        else if (boostType == BoostType.Research)
        {
            Research research = (Research)upgradeable;
            upgradeText = LanguageContext.GetScriptLanguageEntry("researching_text");
            int level = research.GetLevel() + 1;

            upgradeTypeString.text = upgradeText;
            levelString.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + level;
            nameString.text = LanguageContext.GetServerLanguageEntry(research.GetName());

        }
        else if (boostType == BoostType.ProductionQueue)
        {
            ProductionQueue pQueue = (ProductionQueue)upgradeable;
            // Infantry is tested before the hospital case. An infantry queue therefore always
            // shows the training text, even if IsHospital would also be true.
            if (pQueue.Subtype.Equals("infantry"))
            {
                upgradeText = LanguageContext.GetScriptLanguageEntry(LanguageDefines.TrainingTextTag);
            }
            else if (pQueue.IsHospital())
            {
                upgradeText = LanguageContext.GetScriptLanguageEntry(LanguageDefines.HealingTextTag);
            }
            else
            {
                upgradeText = LanguageContext.GetScriptLanguageEntry(LanguageDefines.ProducingTextTag);
            }
            // For queues the level line shows the current unit's quantity rather than a level.
            // This assumes the queue has a current unit.
            long level = pQueue.GetCurrentUnit().Quantity;

            upgradeTypeString.text = upgradeText;
            levelString.text = level + " " + LanguageContext.GetScriptLanguageEntry(LanguageDefines.UnitsTextTag);
            nameString.text = LanguageContext.GetServerLanguageEntry(pQueue.GetCurrentUnit().Name);



        }
        else if (boostType == BoostType.Mission)
        {
            Mission mission = (Mission)upgradeable;
            upgradeTypeString.text = LanguageContext.GetScriptLanguageEntry(LanguageDefines.CompletingTextTag);
            MissionCategoryType mType = EnumUtils.GetMissionCategoryType(mission.Category.Subtype);
            // Missions use the level line for their category, alliance or daily, instead of a
            // number.
            levelString.text = mType == MissionCategoryType.Alliance ?
                LanguageContext.GetScriptLanguageEntry(LanguageDefines.AllianceMissionTextTag) :
                LanguageContext.GetScriptLanguageEntry(LanguageDefines.DailyMissionTextTag);

            nameString.text = LanguageContext.GetServerLanguageEntry(mission.Name);
        }

        Sprite boostSprite = null;
        // Scale is set in every known branch because the panel is reused. Without the reset to 1,
        // a structure shown after a mission would keep the 0.8 mission scale.
        RectTransform t = objectForSpeedUpImage.GetComponent<RectTransform>();
        if (boostType == BoostType.Structure)
        {
            StructureType sType = ((Structure)upgradeable).StructureType;
            boostSprite = ResourceManager.GetStructureIconSpriteResource(sType);       
            speedupIconBackground.sprite = squaredBorder;
            speedupIconBackground.enabled = true;
            // The type icon is enabled only for structures; the other known branches turn it off.
            speedupTypeIcon.enabled = true;
            t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else if (boostType == BoostType.Research)
        {
            ResearchType rType = EnumUtils.GetResearchType(((Research)upgradeable).Subtype);
            boostSprite = SpriteUtils.GetSprite(rType);
            speedupIconBackground.sprite = researchBorder;
            speedupIconBackground.enabled = true;
            speedupTypeIcon.enabled = false;
            t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else if (boostType == BoostType.ProductionQueue)
        {
            Unit currentUnit = ((ProductionQueue)upgradeable).GetCurrentUnit();
            boostSprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(currentUnit.Subtype));
            speedupIconBackground.sprite = squaredBorder;
            speedupIconBackground.enabled = true;
            speedupTypeIcon.enabled = false;
            t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else if (boostType == BoostType.Mission)
        {
            Mission mission = (Mission)upgradeable;
            MissionRarityType rarity = EnumUtils.GetMissionRarityType(mission.Rarity.Subtype);
            MissionCategoryType category = EnumUtils.GetMissionCategoryType(mission.Category.Subtype);
            //This is a humorous way to do the sprite we get when we getMissionsSpriteResource(rarity), but we need to differentiate them by the category which appends alliance as necessary.
            boostSprite = ResourceManager.GetMissionRaritySpriteResource(rarity, category);
            speedupIconBackground.enabled = false;
            speedupTypeIcon.enabled = false;
            t.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }

        objectForSpeedUpImage.sprite = boostSprite;
        // If no sprite was resolved, including for an unknown boost type, the image is hidden
        // rather than showing a stale sprite.
        objectForSpeedUpImage.enabled = boostSprite != null;


        PopulateInfoPanel();
        PopulateSpeedUpPanel();

        // The guard stops a second repeat from stacking when Init is called while the panel is
        // already ticking. Stacked repeats would run UpdateProgress twice per second.
        if (!IsInvoking("UpdateProgress"))
        {
            InvokeRepeating("UpdateProgress", 1.0f, 1.0f);
        }

    }

    /// <summary>
    /// Skipped before the first Init. The direct UpdateProgress call refreshes the display at once
    /// instead of waiting a second for the first tick.
    /// </summary>
    public void OnEnable()
    {
        if (upgradeable != null)
        {
            if (!IsInvoking("UpdateProgress"))
            {
                InvokeRepeating("UpdateProgress", 1.0f, 1.0f);
            }
            UpdateProgress();
        }
    }

    /// <summary>
    /// Stopping the repeat here means no ticks run while hidden; OnEnable refreshes progress with
    /// a direct call and restarts the repeat.
    /// </summary>
    public void OnDisable()
    {
        Cleanup();
        if (IsInvoking("UpdateProgress"))
        {
            CancelInvoke("UpdateProgress");
        }
    }

    /// <summary>
    /// The field is nulled right after Destroy, which only takes effect at the end of the frame.
    /// Without that, HandleVIPCheck could see the old row and skip spawning a new one.
    /// </summary>
    void Cleanup()
    {
        if (freePanel != null)
        {
            Destroy(freePanel.gameObject);
            freePanel = null;
        }
    }

    /// <summary>
    /// Writes through the UI controller's speedUpPanel reference rather than this instance. It
    /// returns silently when there is no controller or no timer.
    /// </summary>
    public void PopulateInfoPanel()
    {
        //game over
        UIController uic = UIController.GetUIController();
        if (uic == null)
        {
            return;
        }

        GameTimer gameTimer = upgradeable.GetTimer();

        if (gameTimer == null)
        {
            return;
        }

        long timeRemaining = gameTimer.GetTimeRemaining();

        uic.speedUpPanel.timeRemaining.text = TimeUtils.GetTimeDurationText(timeRemaining);

        long totalDuration = gameTimer.GetDuration();

        // The slider fraction comes from the total duration and the remaining time of the same
        // timer.
        float percent = UnityUtils.UpdateProgressSlider(totalDuration, timeRemaining);

        uic.speedUpPanel.currentProgress.value = percent;
    }


    /// <summary>
    /// The first call builds the rows and later calls refresh them. The VIP check at the end lets
    /// the free row appear on Init without waiting for the first tick.
    /// </summary>
    public void PopulateSpeedUpPanel()
    {
        if (speedUpItems == null)
        {
            InitList();
        }
        else
        {
            UpdateList();
        }

        HandleVIPCheck();
    }

    private void UpdateList()
    { 
        for (int i = 0; i < speedUpItems.Count; i++)
        {
            ScrollElementShopBoost element = speedUpItems[i];
            element.UpdateState(upgradeable);
        }
    }

    /// <summary>
    /// Rows follow the order of the shop's speed-up items. Each row receives this panel and the
    /// current object so it can act on the boost.
    /// </summary>
    private void InitList()
    {
        speedUpItems = new List<ScrollElementShopBoost>();

        Shop shop = GameManager.Instance.InstanceManager.Shop;

        // Create the quantity UI
        List<Item> items = shop.GetItems(ShopCategoryType.Speedup);
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];

            GameObject go = UnityUtils.InstantiateFromPrefab(panelPrefab, ScrollView);
            ScrollElementShopBoost boostElement = go.GetComponent<ScrollElementShopBoost>();

            boostElement.Init(item, this, upgradeable);

            speedUpItems.Add(boostElement);
        }
    }

    /// <summary>
    /// Eligibility is checked again at click time because the row may have been spawned many ticks
    /// earlier. If the task fails, the row stays in place. The parameter shadows the field and
    /// names the row to remove.
    /// </summary>
    void OnFreeButton(FreeCompleteItemComponent freePanel)
    {
        BoostType boostType = upgradeable.GetBoostType();
        if (boostType == BoostType.Structure)
        {
            Structure building = (Structure)upgradeable;
            Player player = Player.GetCurrentPlayer();
            if (player.CheckInstantFinish(building.GetUpgradeTimeRemaining()))
            {
                InstantFinishTask task = new InstantFinishTask(building);
                if (task.Execute())
                {
                    Destroy(freePanel.gameObject);
                }
            }
        }
        else if (boostType == BoostType.Research)
        {
            Research research = (Research)upgradeable;
            Player player = Player.GetCurrentPlayer();
            if (player.CheckInstantFinish(research.GetUpgradeTimeRemaining()))
            {
                InstantFinishTask task = new InstantFinishTask(research);
                if (task.Execute())
                {
                    Destroy(freePanel.gameObject);
                }
            }
        }
    }
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mhp = UIController.GetUIController().mainHudPanel;
        // Reports the main HUD's premium currency panel as the one object for this override.
        return new GameObject[] { mhp.premiumCurrencyHUDPanel.gameObject };
    }

    public override bool BlockInput()
    {
        // Always blocks input while the panel is shown.
        return true;
    }
}
