/*
 * Shows one gear item with its icon, rarity, level, stat rows and the component costs for crafting
 * it or for its next upgrade, and sends equip, unequip, upgrade and craft requests as tasks.
 * SetGear is the entry point: it stores the item and works out whether the hero has it equipped.
 * PopulatePanel then fills the texts, cost slots and stat rows, and SetButtonState picks equip or
 * unequip. An accepted task shows a spinner and disables its button until its RequestReceivedEvent
 * reaches OnItemTaskSuccess, which uses lastSpinner to update state and redraw. Hero status events
 * redraw the panel, and OnDisable removes listeners and resets button styles.
 */
using System;
using System.Collections.Generic;

using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;

using MeltaTro.Data;

using UnityEngine;
using UnityEngine.UI;

using Attribute = MeltaTro.Data.Attribute;


/**
 * Panel that shows a single gear item with its stats and lets the player
 * craft, upgrade, equip, unequip or disassemble it.
 */
public class ViewGearPanel:WindowPanel {
    public enum ItemState {
        Unequipped,
        Equipped,
        Crafting
    }
    
    public Text panelTitle;

    public Button backButton;
    public Button closeButton;

    public GameObject heroAwayHolder;
    
    public Image gearIconImage;
    public Image gearRarityGlow;
    public GameObject gearLevelBadge;
    public Image gearLevelBadgeBorder;
    public Text gearLevelBadgeValue;
    public Image lockIcon;

    /// <summary>
    /// Index i of componentButtons and of each upgradeComponent array refers to the same cost slot;
    /// PopulateComponentRequirements writes them together.
    /// </summary>
    public Button[] componentButtons;
    public GameObject[] upgradeComponentHolders;
    public Image[] upgradeComponentActiveFrame;
    public Image[] upgradeComponentInactiveFrame;
    public Image[] upgradeComponentsIcon;
    public Text[] upgradeComponentsValue;

    public Text gearName;
    public Text gearRarity;
    public Text gearCurrentLv;
    public Image levelArrow;
    public Text gearNextLv;

    public GameObject gearStatprefab;
    public GameObject spawnPosition;

    public GameObject craftingObjectHolder;
    public Button upgradeButton;
    public Button craftButton;
    public Button equipButton;
    public Button UnequipButton;

    public GameObject equippedGearHolder;

    public Text requiredLevelText;
    public Text requiredLevelValue;
    public Button disassembleButton;

    public Image craftSpinner;
    public Image UpgradeSpinner;
    public Image equipSpinner;
    public Image unequipSpinner;

    public GearDisassemblePanel disassemblePanel;

    /// <summary>
    /// Mode of the last PopulatePanel call; reused by hero-event redraws and by the spawned stat
    /// rows.
    /// </summary>
    private bool isCrafting = false;
    /// <summary>
    /// Item being shown; after a successful equip it is replaced with the hero's equipped item for
    /// that slot.
    /// </summary>
    private Item gear;

    //set when panel populated we should set the different type of states. 
    public ItemState itemState;
    public Material disabledMaterial;

    /// <summary>
    /// Code of the button whose task is pending (0 equip, 1 unequip, 2 upgrade, 3 craft);
    /// DisableSpinner reads it.
    /// </summary>
    private int lastSpinner;

    /// <summary>
    /// Stat rows and dividers spawned for the current item; handed to
    /// UnityUtils.ClearGameObjectList at the start of each PopulatePanel so rows from the previous
    /// draw are cleared.
    /// </summary>
    private List<GameObject> spawnedObjects = new List<GameObject>();

    /// <summary>
    /// Read-only access to the shown item, which DisableSpinner may replace after an equip.
    /// </summary>
    public Item Gear {
        get {
            return gear;
        }
    }


    /**
     * Function that uses Monobehavior Enable to set Event Listeners
     */
    public void OnEnable() {
        // Listeners are added on every enable and OnDisable removes the same ones; without the
        // removal, a second opening would run each handler twice per click.
        backButton.onClick.AddListener(OnBackButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        
        craftButton.onClick.AddListener(OnCraftButtonClick);
        upgradeButton.onClick.AddListener(OnUpgradeClick);
        disassembleButton.onClick.AddListener(OnDisassembleClick);

        equipButton.onClick.AddListener(OnEquipClick);
        UnequipButton.onClick.AddListener(OnUnequipClick);

        // PlayerEvents.Get can return null, so the hero handler is only attached when it returns
        // an instance.
        PlayerEvents events = PlayerEvents.Get();
        if (events != null) {
            events.HeroEvent += OnHeroEvent;
        }
    }

    public void OnDisable() {
        backButton.onClick.RemoveListener(OnBackButtonClicked);
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
        
        craftButton.onClick.RemoveListener(OnCraftButtonClick);
        upgradeButton.onClick.RemoveListener(OnUpgradeClick);
        disassembleButton.onClick.RemoveListener(OnDisassembleClick);

        equipButton.onClick.RemoveListener(OnEquipClick);
        UnequipButton.onClick.RemoveListener(OnUnequipClick);

        //this regardelss turns the equip buttons to normal
        EnableAllButtons();

        //need to remove all the listeners that were added when we updated panel. 
        for (int i = 0; i < componentButtons.Length; i++) {
            componentButtons[i].onClick.RemoveAllListeners();
            upgradeComponentActiveFrame[i].gameObject.SetActive(false);
            upgradeComponentInactiveFrame[i].gameObject.SetActive(false);
        }

        PlayerEvents events = PlayerEvents.Get();
        if ( events != null ) {
            events.HeroEvent -= OnHeroEvent;
        }
    }
    
    /// <summary>
    /// Each listed hero change (executed, died, revived, captured, released, rescued) redraws the
    /// same item in the same mode, because equipped state and captivity decide which buttons work.
    /// Other event types and non-hero args are ignored.
    /// </summary>
    private void OnHeroEvent(object sender, EventArgs e) {
        HeroEventArgs args = e as HeroEventArgs;
        if(args == null) {
            return;
        }
        
        switch ( args.EventType ) {
            case HeroEventArgs.HeroEventType.Executed:
                SetGear(gear, isCrafting);
                break;
            case HeroEventArgs.HeroEventType.Died:
                SetGear(gear, isCrafting);
                break;
            case HeroEventArgs.HeroEventType.Revived:
                SetGear(gear, isCrafting);
                break;
            case HeroEventArgs.HeroEventType.Captured:
                SetGear(gear, isCrafting);
                break;
            case HeroEventArgs.HeroEventType.Released:
                SetGear(gear, isCrafting);
                break;
            case HeroEventArgs.HeroEventType.Rescued:
                SetGear(gear, isCrafting);
                break;
        }
    }

    /**
     * Sets all panel values by calling controller for gear information
     * and calling related functions.
     */
    public void SetGear(Item gear, bool isCrafting) {
        // Hides all cost slots first; PopulateComponentRequirements reactivates only as many as
        // the current cost list needs.
        for (int i = 0; i < upgradeComponentHolders.Length; i++) {
            upgradeComponentHolders[i].SetActive(false);
        }

        this.gear = gear;
        // rarityColors is indexed by the rarity value, so it needs an entry for every rarity an
        // item can have.
        gearRarityGlow.color = TextUtils.rarityColors[gear.Rarity];
        gearIconImage.sprite = ResourceManager.GetGearIconSpriteResource(
                EnumUtils.GetGearNameType(gear.Slot.Subtype));
        gearIconImage.material = ResourceManager.GetGearMaterial(
                EnumUtils.GetMaterialRarityName(gear.Slot.Subtype, gear.Rarity));

        Player player = Player.GetCurrentPlayer();
        // When the player has no active hero, the captured hero is used instead, so gear still
        // reads as equipped while its hero is held; the code expects one of the two to exist.
        Hero hero = player.GetHero();
        if ( hero == null ) {
            hero = player.GetHeroCapturedByEnemy();
        }

        if ( hero.equipped.Contains(this.gear) ) {
            itemState = ItemState.Equipped;

            // Equipped gear on a captured hero can't be changed: the away notice shows and every
            // button is disabled.
            if ( player.GetHeroCapturedByEnemy() != null ) {
                heroAwayHolder.SetActive(true);
                DisableAllButtons();
            }
            else {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, equipButton);
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, UnequipButton);
                heroAwayHolder.SetActive(false);
            }
            
            equippedGearHolder.SetActive(true);
        }
        else {
            // Unequipped gear can't be equipped while the hero is captured, so only the equip
            // button is greyed.
            if ( player.GetHeroCapturedByEnemy() != null ) {
                ButtonUtils.ChangeButtonType(ButtonType.DisabledSmall, equipButton);
            }
            else {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, equipButton);
            }
            
            itemState = ItemState.Unequipped;
            equippedGearHolder.SetActive(false);
            heroAwayHolder.SetActive(false);
        }

        // itemState must be set before this call, because SetUI reads it for button visibility and
        // to disable buttons when no current hero has the gear equipped.
        PopulatePanel(isCrafting);
        SetButtonState(itemState, isCrafting);
    }

    public void PopulatePanel(bool isCrafting) {
        // Clears the previous draw's stat rows before new ones are spawned.
        UnityUtils.ClearGameObjectList(spawnedObjects);

        // Stored so the stat rows and later hero-event redraws use the same mode.
        this.isCrafting = isCrafting;
        // The required-level text and lock start hidden; SetUI shows them only when the armory
        // level is too low to craft.
        requiredLevelValue.gameObject.SetActive(false);
        requiredLevelText.gameObject.SetActive(false);
        lockIcon.gameObject.SetActive(false);

        SetUI(isCrafting);
        gearName.text = LanguageContext.GetServerLanguageEntry(gear.Name); 


        gearRarity.text = TextUtils.ColorRarityText(EnumUtils.GetItemRarityName(gear.Rarity), gear.Rarity);
        SetStatsText();
    }

    /**
     * Depending on what the panel is meant to show the UI should be changed 
     */
    private void SetUI(bool isCrafting) {
        craftingObjectHolder.SetActive(isCrafting);
        craftButton.gameObject.SetActive(isCrafting);

        // The level badge only applies to an owned item, so it is hidden while crafting.
        gearLevelBadge.gameObject.SetActive(!isCrafting);
        
        SetButtonState(itemState, isCrafting);
        disassembleButton.gameObject.SetActive(!isCrafting);

        // Fills the cost slots and reports whether the player holds every required component; the
        // armory check below can still turn the result false.
        bool hasFunds = PopulateComponentRequirements(isCrafting);
        if ( isCrafting ) {
            panelTitle.text = LanguageContext.GetScriptLanguageEntry("craft", null) 
                    + " " + LanguageContext.GetServerLanguageEntry(gear.Name);
            gearCurrentLv.text = string.Empty;
            gearNextLv.text = string.Empty;
            levelArrow.gameObject.SetActive(false);

            City home = Player.GetCurrentPlayer().GetHome();
            // Compares the HeroArmory level with the first requirement of the first cost entry.
            // Example: armory at level 4 and a requirement of level 6 locks crafting, shows the
            // needed level, and greys the icon, glow and name.
            if ( home.GetStructureByBuildingType(
                    StructureType.HeroArmory).Level < gear.ItemCosts[0].requirements[0].Level ) {
                lockIcon.gameObject.SetActive(true);
                hasFunds = false;

                requiredLevelValue.text = LanguageContext.GetGuiLanguageEntry(
                        "~gui_hero_armory", null) + " " + gear.ItemCosts[0].requirements[0].Level;
                requiredLevelValue.gameObject.SetActive(true);
                requiredLevelText.gameObject.SetActive(true);

                gearIconImage.material = disabledMaterial;
                gearRarityGlow.material = disabledMaterial;
                gearName.color = TextUtils.inactiveColor;
            }
            
            // Craft is clickable only when the components suffice and the armory level is met.
            ButtonUtils.ChangeButtonType(hasFunds ? ButtonType.PrimaryActive : ButtonType.DisabledSmall, craftButton);
        }
        else {
            panelTitle.text = LanguageContext.GetServerLanguageEntry(gear.Name);
            gearCurrentLv.text = LanguageContext.GetGuiLanguageEntry(
                    "~gui_level_1", null) + " " + gear.Level.ToString();

            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, disassembleButton);
            
            // levels holds one entry per level, indexed from 0, so the last level is Count - 1.
            // With 5 entries, a level-4 item is at max: it shows the star and max label, and no
            // next level or upgrade button.
            if ( gear.Level + 1 == gear.levels.Count ) {
                gearLevelBadgeValue.text = TextUtils.ColorRarityText(
                        gear.Level.ToString(), gear.Rarity);
                gearLevelBadgeBorder.color = TextUtils.rarityColors[gear.Rarity];
                gearCurrentLv.text += " ★ " + TextUtils.ColorRarityText(LanguageContext.
                        GetScriptLanguageEntry("max", null), gear.Rarity);
                gearNextLv.text = string.Empty;
                upgradeButton.gameObject.SetActive(false);
                levelArrow.gameObject.SetActive(false);

                // An equipped item with no current hero keeps every button disabled.
                if ( Player.GetCurrentHero() == null && itemState == ItemState.Equipped ) {
                    DisableAllButtons();
                }
            }
            else {
                gearLevelBadgeValue.text = gear.Level.ToString();
                gearLevelBadgeBorder.color = TextUtils.rarityColors[gear.Rarity];
                
                // One step below max, the next-level label gets the star; for example, level 3 of
                // 5 entries shows level 4 with a star.
                if ( gear.Level + 2 == gear.levels.Count ) {
                    gearNextLv.text = LanguageContext.GetGuiLanguageEntry(
                            "~gui_level_1", null) + " " + (gear.Level + 1).ToString() + " ★";
                }
                else {
                    gearNextLv.text = LanguageContext.GetGuiLanguageEntry(
                            "~gui_level_1", null) + " " + (gear.Level + 1).ToString();
                }
                
                upgradeButton.gameObject.SetActive(true);
                levelArrow.gameObject.SetActive(true);

                if ( Player.GetCurrentHero() == null && itemState == ItemState.Equipped ) {
                    DisableAllButtons();
                }
                else {
                    // Upgrade is enabled only when every component for the next level is held.
                    ButtonUtils.ChangeButtonType(hasFunds ? ButtonType.PrimaryActive : ButtonType.DisabledSmall, upgradeButton);
                }
            }
        }
    }

    /// <summary>
    /// Crafts one unit of the item; the spinner and success handler are set only when Execute
    /// accepts the task.
    /// </summary>
    private void OnCraftButtonClick() {
        BuyItemTask task = new BuyItemTask(gear, 1);
        if ( task.Execute() ) {
            EnableSpinner(3);
            task.RequestReceivedEvent += OnItemTaskSuccess;
        }
    }
    
    private void OnUpgradeClick() {
        Hero hero = Player.GetCurrentHero();
        // Gear worn by the current hero goes through the equipped-item upgrade task, which also
        // takes the hero; otherwise the plain item upgrade task is used.
        if ( hero != null  && hero.equipped.Contains(gear) ) {
            EquippedItemUpgradeTask task = new EquippedItemUpgradeTask(hero, gear);
            if ( task.Execute() ) {
                EnableSpinner(2);
                task.RequestReceivedEvent += OnItemTaskSuccess;
            }
        }
        else {
            ItemUpgradeTask task = new ItemUpgradeTask(gear);
            if ( task.Execute() ) {
                EnableSpinner(2);
                task.RequestReceivedEvent += OnItemTaskSuccess;
            }
        }
    }

    private void OnDisassembleClick() {
        // The disassemble popup is given the item before it is shown.
        disassemblePanel.SetWindow(gear);
        
        ActivityManager.Show(disassemblePanel, PanelType.Popup, false);
    }

    /// <summary>
    /// Fills one cost slot per required component and returns whether the inventory covers all of
    /// them. Crafting reads the first item cost; upgrading reads the costs of the level after the
    /// current one. Each slot shows held/required: 3 held of 5 needed gives 3/5 in the first color
    /// with the inactive frame, and the result becomes false. The number of costs must not exceed
    /// the length of the slot arrays.
    /// </summary>
    private bool PopulateComponentRequirements(bool isCrafting) {
        Player player = Player.GetCurrentPlayer();
        bool hasFunds = true;

        if ( isCrafting ) {
            for ( int i = 0; i < gear.ItemCosts[0].costs.Count; i++ ) {
                Cost cost = gear.ItemCosts[0].costs[i];
                upgradeComponentHolders[i].SetActive(true);

                upgradeComponentsIcon[i].sprite = SpriteUtils.GetSprite(EnumUtils.
                        GetItemTypeFromSubtype(cost.TargetSubtype));

                int playerCount = player.Inventory.Quantity(cost.TargetSubtype);
                if ( playerCount < cost.Quantity ) {
                    upgradeComponentInactiveFrame[i].gameObject.SetActive(true);
                    upgradeComponentActiveFrame[i].gameObject.SetActive(false);

                    upgradeComponentsValue[i].text = "<color=#ED4E1DFF>" + playerCount + "</color>";
                    hasFunds = false;
                }
                else {
                    upgradeComponentActiveFrame[i].gameObject.SetActive(true);
                    upgradeComponentInactiveFrame[i].gameObject.SetActive(false);

                    upgradeComponentsValue[i].text = "<color=#9AD5FEFF>" + playerCount + "</color>";
                }

                upgradeComponentsValue[i].text += "/" + cost.Quantity;

                // Each slot's button opens details for one unit of that component.
                SetInfoButtonListener(Item.Create(cost.TargetSubtype, 1), i);
            }

            return hasFunds;
        }
        else {
            // At max level there is no next entry, so the method returns false and shows no cost
            // slots.
            int levelIndex = gear.Level;
            if ( levelIndex + 1 == gear.levels.Count ) {
                return false;
            }

            for ( int i = 0; i < gear.levels[levelIndex + 1].costs.Count; i++ ) {
                Cost cost = gear.levels[levelIndex + 1].costs[i];
                upgradeComponentHolders[i].SetActive(true);

                upgradeComponentsIcon[i].sprite = SpriteUtils.GetSprite(EnumUtils.
                        GetItemTypeFromSubtype(cost.TargetSubtype));

                int playerCount = player.Inventory.Quantity(cost.TargetSubtype);
                if ( playerCount < cost.Quantity ) {
                    upgradeComponentInactiveFrame[i].gameObject.SetActive(true);
                    upgradeComponentActiveFrame[i].gameObject.SetActive(false);

                    upgradeComponentsValue[i].text = "<color=#ED4E1DFF>" + playerCount + "</color>";
                    hasFunds = false;
                }
                else {
                    upgradeComponentActiveFrame[i].gameObject.SetActive(true);
                    upgradeComponentInactiveFrame[i].gameObject.SetActive(false);
                    upgradeComponentsValue[i].text = "<color=#9AD5FEFF>" + playerCount + "</color>";
                }

                upgradeComponentsValue[i].text += "/" + cost.Quantity;

                SetInfoButtonListener(Item.Create(cost.TargetSubtype, 1), i);
            }

            return hasFunds;
        }
    }

    private void SetStatsText() {

        // When GetLevelAt gives null, every row is built with no next-level value.
        ItemLevel currentItemLevel = gear.GetCurrentLevel();
        ItemLevel nextItemLevel = gear.GetLevelAt(gear.Level + 1);
        // One row per attribute of the current level, paired by subtype with the next level's
        // attribute.
        for ( int i = 0; i < currentItemLevel.attributes.Count; i++ ) {
            Attribute attribute = currentItemLevel.attributes[i];
            Attribute nextAttribute = nextItemLevel != null ? 
                    nextItemLevel.attributes.Get(attribute.Subtype) : null;

            AddAttributeComponent(gear, attribute, nextAttribute);
        }

        // Stats follow the attributes after a divider row, which is only spawned when the current
        // level has stats.
        if ( currentItemLevel.stats.Count > 0 ) {
            SpawnDivider();

            // Both levels pass through BuffUtils.ConcatenateStats before pairing, and each current
            // stat is matched to the next level's stat by subtype.
            List<Stat> currentStats = BuffUtils.ConcatenateStats(currentItemLevel.stats);
            List<Stat> nextStats = nextItemLevel != null ? 
                    BuffUtils.ConcatenateStats(nextItemLevel.stats) : null;
            for ( int i = 0; i < currentStats.Count; i++ ) {
                Stat stat = currentStats[i];
                Stat nextStat = nextStats != null ? nextStats.Get(stat.Subtype) : null;

                AddStatComponent(gear, stat, nextStat);
            }
        }
    }

    /// <summary>
    /// The divider uses the same prefab as the stat rows, initialized empty, and is tracked so the
    /// next populate clears it.
    /// </summary>
    private void SpawnDivider() {
        GameObject spawnGearStat = UnityUtils.Instantiate(gearStatprefab, spawnPosition);
        this.spawnedObjects.Add(spawnGearStat);
        ComponentGearStat componentGearStat = spawnGearStat.GetComponent<ComponentGearStat>();
        componentGearStat.InitEmpty();
    }

    private void AddAttributeComponent(Item gear, Attribute attribute, Attribute nextAttribute) {
        GameObject spawnGearStat = UnityUtils.Instantiate(gearStatprefab, spawnPosition);
        this.spawnedObjects.Add(spawnGearStat);
        ComponentGearStat componentGearStat = spawnGearStat.GetComponent<ComponentGearStat>();
        // isCrafting here is the field set by PopulatePanel, so each row follows the last populate
        // mode.
        componentGearStat.InitAttribute(gear, attribute, nextAttribute, isCrafting);
    }

    private void AddStatComponent(Item gear, Stat stat, Stat nextStat) {
        GameObject spawnGearStat = UnityUtils.Instantiate(gearStatprefab, spawnPosition);
        this.spawnedObjects.Add(spawnGearStat);
        ComponentGearStat componentGearStat = spawnGearStat.GetComponent<ComponentGearStat>();
        componentGearStat.InitStat(gear, stat, nextStat, isCrafting);
    }

    /**
     * Sets the Equip/Unequip Button depending on the item state
     */
    public void SetButtonState (ItemState itemState, bool isCrafting) {
        // In crafting mode neither equip nor unequip is shown; otherwise exactly one shows, chosen
        // by state, and any state other than Equipped counts as not equipped.
        if ( isCrafting ) {
            equipButton.gameObject.SetActive(false);
            UnequipButton.gameObject.SetActive(false);
        }
        else {
            bool isEquipped = false;
            if ( itemState == ItemState.Equipped ) {
                isEquipped = true;
            }

            equipButton.gameObject.SetActive(!isEquipped);
            UnequipButton.gameObject.SetActive(isEquipped);
        }
    }

    /**
     * disables all buttons
     */
    private void DisableAllButtons() {
        // Also hides the cost slots, so no requirements show while the item can't be acted on.
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, craftButton);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, upgradeButton);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, equipButton);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, UnequipButton);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, disassembleButton);

        for ( int i = 0; i < upgradeComponentHolders.Length; i++ ) {
            upgradeComponentHolders[i].SetActive(false);
        }
    }

    /**
     * enables all buttons, typically called OnDisable when we need to reset buttons 
     * to normal
     */
    private void EnableAllButtons() {
        // Sets PrimaryActive on all five buttons regardless of funds; SetUI reapplies the
        // fund-based styles on the next populate.
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, craftButton);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, upgradeButton);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, equipButton);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, UnequipButton);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, disassembleButton);

        for ( int i = 0; i < upgradeComponentHolders.Length; i++ ) {
            upgradeComponentHolders[i].SetActive(false);
        }
    }

    public void SetInfoButtonListener(Item item, int i) {
        // Adds to any listeners already on that button; OnDisable's RemoveAllListeners clears
        // them.
        componentButtons[i].onClick.AddListener(() => ComponentInfoClick(item));
    }

    /// <summary>
    /// Fills the shared item details panel from UIController with the component and shows it as a
    /// popup.
    /// </summary>
    private void ComponentInfoClick(Item item) {
        UIController controller = UIController.GetUIController();
        controller.itemDetailsPanel.HandleContents(item);
        ActivityManager.Show(controller.itemDetailsPanel, PanelType.Popup, true);
    }

    /**
     * Functions that are called from the buttons through event listeners
     */
    private void OnUnequipClick() {
        // Uses spinner code 1; a rejected task is only logged.
        UnequipItemTask task = new UnequipItemTask(gear);
        if ( task.Execute() ) {
            EnableSpinner(1);
            task.RequestReceivedEvent += OnItemTaskSuccess;
        }
        else {
            LogUtils.Log("execute failed unequip");
        }
    }
    
    private void OnEquipClick() {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();
        // Equips directly when the hero has room in that slot type, for example 1 of 2 used. When
        // the slot is full or missing from the hero's slots, the item currently in it is
        // unequipped first and this one is then equipped.
        int numEquippedGears = hero.GetEquipCount(gear.Slot);
        Slot gearSlot = hero.slots.Get(gear.Slot.Subtype);
        //if we still have slot space equip. 
        if (gearSlot != null && numEquippedGears < gearSlot.Quantity) {
            EquipItemTask task = new EquipItemTask(gear);
            if ( task.Execute() ) {
                EnableSpinner(0);
                task.RequestReceivedEvent += OnItemTaskSuccess;
            }
            else {
                LogUtils.Log("execute failed");
            }
        }
        else {
            Item item = hero.GetEquippedItem(gear.Slot);
            UnequipItemTask unequipItemTask = new UnequipItemTask(item);
            // The equip task is sent only if the unequip task was accepted; the spinner and
            // success handler follow only the equip task.
            if ( unequipItemTask.Execute() ) {
                EquipItemTask task = new EquipItemTask(gear);
                if ( task.Execute() ) {
                    EnableSpinner(0);
                    task.RequestReceivedEvent += OnItemTaskSuccess;
                }
            }
        }
    }

    /// <summary>
    /// Any code other than 0, 2 and 3 is treated as unequip.
    /// </summary>
    private void EnableSpinner(int button) {
        //button 0 = equip
        //button 1 = unequip
        //button 2 = upgrade
        //button 3 = craft
        if ( button == 0 ) {
            lastSpinner = 0;
            
            equipSpinner.gameObject.SetActive(true);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, equipButton);
        }
        else if ( button == 2 ) {
            lastSpinner = 2;

            UpgradeSpinner.gameObject.SetActive(true);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, upgradeButton);
        }
        else if ( button == 3 ) {
            lastSpinner = 3;
           
            craftSpinner.gameObject.SetActive(true);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, craftButton);
        }
        else {
            lastSpinner = 1;
            
            unequipSpinner.gameObject.SetActive(true);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, UnequipButton);
        }
    }

    /// <summary>
    /// Runs when a task reports its request received. lastSpinner decides what to update, and all
    /// four spinners are hidden at the end whichever one was shown.
    /// </summary>
    private void DisableSpinner() {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();
        
        if ( lastSpinner == 0 ) {
            equippedGearHolder.gameObject.SetActive(true);
            itemState = ItemState.Equipped;
            SetButtonState(itemState, false);
            // Reloads the item from the hero's slot, so later actions use the item the hero now
            // holds there.
            gear = hero.GetEquippedItem(gear.Slot);
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, equipButton);
        }
        else if ( lastSpinner == 2 ) {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, upgradeButton);
            for ( int i = 0; i < upgradeComponentHolders.Length; i++ ) {
                upgradeComponentHolders[i].SetActive(false);
            }
            // Redraws as an owned item, so the new level, costs and stats show.
            PopulatePanel(false);
        }
        else if ( lastSpinner == 3 ) {
            // After crafting, the panel switches to the owned-item view of the same item.
            PopulatePanel(false);
        }
        else {
            equippedGearHolder.gameObject.SetActive(false);
            itemState = ItemState.Unequipped;
            SetButtonState(itemState, false);
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, UnequipButton);
        }

        equipSpinner.gameObject.SetActive(false);
        UpgradeSpinner.gameObject.SetActive(false);
        unequipSpinner.gameObject.SetActive(false);
        craftSpinner.gameObject.SetActive(false);
    }

    public void OnItemTaskSuccess(object sender, EventArgs e) {
        DisableSpinner();
    }

    /**
     * Close and back button functions
     */
    private void OnCloseButtonClick() {
        ActivityManager.Close(false);
    }

    private void OnBackButtonClicked() {
        ActivityManager.Back(false);
    }

    /**
     * Whether or not this particular panel should block input from going through to other panels
     */
    override public bool BlockInput() {
        return false;
    }
}
