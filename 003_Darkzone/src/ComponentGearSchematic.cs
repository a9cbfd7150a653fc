/*
 * Fills one schematic card for a craftable gear item and opens the gear viewer when the card's
 * button is pressed. SetGear is the entry point. It stores the item and resets the badge and
 * colours. It sets the glow, icon and material. It locks the card when the home city's Hero Armory
 * level is below the item's first cost requirement. Last, it fills in the owned count and the
 * stats. The count and the stat arrows both read the current player's hero, or the captured hero
 * if there is none, and compare against what that hero has equipped in the same slot.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComponentGearSchematic : MonoBehaviour
{
    public Image gearIcon;
    public Image gearBackgroundGlow;
    public Image lockIcon;

    public Text gearName;
    public Text rarityLabel;

    public GameObject[] statsHolder;
    public Text[] statsText;
    public Image[] arrowStat;

    public Text[] buffs;

    public Button viewButton;

    public Text gearCount;

    public GameObject armoryRequirementHolder;
    public Text armoryRequirementText;

    public GameObject equippedItemHolder;

    public Material disabledMaterial;

    /// <summary>
    /// Set only by SetGear and read by every helper and by ViewGear, so SetGear must run before the
    /// card is clicked.
    /// </summary>
    private Item gear;

    public Item Gear
    {
        get
        {
            return gear;
        }
    }

    /// <summary>
    /// The same method group is added on enable and removed on disable, so re-enabling the card
    /// does not stack a second click handler.
    /// </summary>
    public void OnEnable()
    {
        viewButton.onClick.AddListener(ViewGear);
    }

    public void OnDisable()
    {
        viewButton.onClick.RemoveListener(ViewGear);
    }

    public void SetGear(Item item)
    {
        this.gear = item;
        // The equipped badge and text colours are cleared first because SetEquipmentCount only
        // turns the badge on and ChangeGearDisplayLock only greys text, so a reused card would
        // otherwise keep the previous item's state.
        equippedItemHolder.SetActive(false);
        ResetColors();

        // The item's rarity is used directly as an index into the rarity colour table.
        gearBackgroundGlow.color = TextUtils.rarityColors[ gear.Rarity];
        gearIcon.sprite = ResourceManager.GetGearIconSpriteResource(EnumUtils.GetGearNameType(gear.Slot.Subtype));
        gearIcon.material = ResourceManager.GetGearMaterial(EnumUtils.GetMaterialRarityName(gear.Slot.Subtype, gear.Rarity));
       
        // CheckIfCraftable also swaps in the disabled material as a side effect when it returns
        // false.
        ChangeGearDisplayLock(CheckIfCraftable());
        gearName.text = LanguageContext.GetServerLanguageEntry(item.Name);
        rarityLabel.text = TextUtils.ColorRarityText(EnumUtils.GetItemRarityName(item.Rarity), item.Rarity);

        SetEquipmentCount();

        SetStats();
    }

    /// <summary>
    /// Compares the Hero Armory level in the player's home city with the level of the first
    /// requirement of the first item cost. For example, an armory at level 3 against a requirement
    /// of 5 gives false. Both lists are read at index 0 without a length check, so the item needs
    /// at least one cost with one requirement.
    /// </summary>
    private bool CheckIfCraftable()
    {
        City cityInfo = Player.GetCurrentPlayer().GetHome();

        if (cityInfo.GetStructureByBuildingType(StructureType.HeroArmory).Level < gear.ItemCosts[0].requirements[0].Level)
        {
            SetDisabledMaterial();
            return false;
        }
        return true;
    }

    private void ChangeGearDisplayLock(bool isUnlocked)
    {
        // Locked cards show the lock and requirement text and hide the owned count, and unlocked
        // cards show the reverse.
        lockIcon.gameObject.SetActive(!isUnlocked);
        armoryRequirementHolder.SetActive(!isUnlocked);
        gearCount.gameObject.SetActive(isUnlocked);

        if (!isUnlocked)
        {
            // The text is the localized armory name, a localized level word and the required level
            // number, joined by spaces.
            armoryRequirementText.text = LanguageContext.GetGuiLanguageEntry("~gui_hero_armory") +" " + LanguageContext.GetGuiLanguageEntry("~gui_level_1") + " " + gear.ItemCosts[0].requirements[0].Level;

            gearName.color = TextUtils.inactiveColor;

            // The buff labels are greyed only when the current level has stats. SetStats decides
            // which label is actually visible.
            if (gear.levels[gear.Level].stats.Count > 0)
            {
                buffs[0].color = TextUtils.inactiveColor;
                buffs[1].color = TextUtils.inactiveColor;
            }

            // Only attributes that have a stat text are greyed.
            for (int i = 0; i < gear.levels[gear.Level].attributes.Count && i < statsText.Length; i++)
            {
                statsText[i].color = TextUtils.inactiveColor;
            }
        }
    }

    private void ResetColors()
    {
        gearName.color = Color.white;
        buffs[0].color = Color.white;
        buffs[1].color = Color.white;
        // Only the first two stat texts are reset, matching SetStats, which fills at most two.
        statsText[0].color = Color.white;
        statsText[1].color = Color.white;
    }

    private void SetEquipmentCount()
    {
        // With no player, or with neither a present nor a captured hero, the count shows 0 and the
        // equipped badge stays off.
        Player playerInfo = Player.GetCurrentPlayer();

        if (playerInfo == null)
        {
            SetGearCount(0);
            return;
        }

        Hero hero = playerInfo.GetHero();
        if (hero == null)
        {
            hero = playerInfo.GetHeroCapturedByEnemy();
            if(hero == null)
            {
                SetGearCount(0);
                return;
            }
        }


        // The badge turns on when the hero's item in this slot has the same subtype. The name is
        // not compared here, unlike in the count.
        Item equippedItem = hero.GetEquippedItem(gear.Slot);
        if (equippedItem != null)
        {
            if (equippedItem.Subtype == gear.Subtype)
            {
                equippedItemHolder.SetActive(true);
            }
        }

        IEnumerable<Item> playerInventory = playerInfo.Inventory.GetItems();
        // A copy of the hero's equipped list is passed because GetEquipmentCount removes entries
        // from it.
        List<Item> equippedItems = new List<Item>(hero.equipped);

        int gearCount = GetEquipmentCount(playerInventory, equippedItems);
        SetGearCount(gearCount);
    }

    private void SetGearCount(int count)
    {
        // The localized prefix is followed by the count wrapped in a fixed rich-text colour tag.
        gearCount.text = LanguageContext.GetScriptLanguageEntry("have_text") + "<color=#9AD5FEFF>" + count + "</color>";
    }

    /// <summary>
    /// Sums the quantities of items matching this card's slot subtype, item subtype and name, first
    /// in the inventory and then among the equipped items left over. Each inventory match is
    /// removed from the equipped copy so the second pass does not add it again. For example, an
    /// inventory stack of 2 plus a different equipped match of 1 gives 3. Only inventory entries
    /// are required to be in the gear category.
    /// </summary>
    private int GetEquipmentCount(IEnumerable<Item> items, List<Item> equippedItems)
    {
        int count = 0;

        foreach (Item inventoryItem in items)
        {
            if (inventoryItem.Category.Subtype != "category_gear")
            {
                continue;
            }
            if (inventoryItem.Slot.Subtype == gear.Slot.Subtype && inventoryItem.Subtype == gear.Subtype)
            {
                if (inventoryItem.Name == gear.Name)
                {
                    count += inventoryItem.Quantity;
                    equippedItems.Remove(inventoryItem);
                }
            }
        }

        foreach (Item equippedItem in equippedItems)
        {
            if (equippedItem.Slot.Subtype == gear.Slot.Subtype && equippedItem.Subtype == gear.Subtype)
            {
                if (equippedItem.Name == gear.Name)
                {
                    count += equippedItem.Quantity;
                }
            }
        }

        return count;
    }

    private void SetStats()
    {
        // Stats come from the levels entry at the item's current Level index.
        ItemLevel itemLevel = gear.levels[gear.Level];

        // The second stat row and both buff labels are switched on first and hidden below as
        // needed, since a reused card may have had them hidden.
        statsHolder[1].SetActive(true);
        buffs[0].gameObject.SetActive(true);
        buffs[1].gameObject.SetActive(true);

        for (int i = 0; i < itemLevel.attributes.Count; i++)
        {
            // At most two attributes are shown, one per stat text and arrow.
            if (i > 1)
            {
                break;
            }

            MeltaTro.Data.Attribute attribute = itemLevel.attributes[i];

            statsText[i].text = GameScene.GetAttributeNames(EnumUtils.GetAttributeNameType(attribute.Subtype)) + " +" + TextUtils.DisplayShortenedValue(attribute.Value);

            CompareStats(attribute, gear.Slot.Subtype, i);
        }


        // With fewer than two attributes, the second stat row is hidden and the buff count goes in
        // buffs[0]. With two or more, it goes in buffs[1], and a level with no stats hides both
        // labels. The count is the number of entries BuffUtils.ConcatenateStats returns for the
        // current level's stats.
        if (itemLevel.attributes.Count < 2)
        {
            statsHolder[1].SetActive(false);

            if (itemLevel.stats.Count > 0)
            {
                buffs[0].text = "+" + BuffUtils.ConcatenateStats(gear.GetCurrentLevel().stats).Count + " " + LanguageContext.GetGuiLanguageEntry("~gui_buffs");
                buffs[1].gameObject.SetActive(false);
            }
            else
            {
                buffs[0].gameObject.SetActive(false);
            }
        }
        else
        {
            if (itemLevel.stats.Count > 0)
            {
                buffs[1].text = "+" + BuffUtils.ConcatenateStats(gear.GetCurrentLevel().stats).Count + " " + LanguageContext.GetGuiLanguageEntry("~gui_buffs");
                buffs[0].gameObject.SetActive(false);
            }
            else
            {
                buffs[1].gameObject.SetActive(false);
                buffs[0].gameObject.SetActive(false);
            }
        }

    }


    /// <summary>
    /// Sets the arrow at position by comparing this attribute with the hero's equipped item in the
    /// same slot. A higher card value shows increaseColor, an equal value hides the arrow, and a
    /// lower value shows decreaseColor rotated 180 degrees. With nothing equipped, or nothing in
    /// this slot, it shows an increase. If the slot is filled but that item lacks this attribute,
    /// visibility and colour are left as they were.
    /// </summary>
    private void CompareStats(MeltaTro.Data.Attribute gearAttribute, string gearSlot, int position)
    {
        Player playerInfo = Player.GetCurrentPlayer();

        if (playerInfo == null)
        {
            return;
        }
        Hero hero = playerInfo.GetHero();
        if (hero == null)
        {
            hero = playerInfo.GetHeroCapturedByEnemy();

            if(hero == null)
            {
                return;
            }
        }

        Image statArrow = arrowStat[position];
        // The rotation is reset on every call because the decrease case rotates this same Image,
        // and a reused arrow would otherwise stay flipped.
        statArrow.rectTransform.localRotation = Quaternion.identity;

        if (hero.equipped.Count == 0)
        {
            statArrow.gameObject.SetActive(true);
            statArrow.color = TextUtils.increaseColor;
            return;
        }

        bool hasMatchingSlot = false;

        string gearAttributeType = gearAttribute.Subtype;
        int gearAttributeValue = gearAttribute.Value;

        for (int i = 0; i < hero.equipped.Count; i++)
        {
            Item equippedGear = hero.equipped[i];
            if (equippedGear.Slot.Subtype == gearSlot)
            {
                hasMatchingSlot = true;

                int equippedTierLevel = equippedGear.Level;
                ItemLevel equippedGearLevel = equippedGear.levels[equippedTierLevel];
                int equippedGearAttributeCount = equippedGearLevel.attributes.Count;

                for (int k = 0; k < equippedGearAttributeCount; k++)
                {
                    if (equippedGearLevel.attributes[k].Subtype == gearAttributeType)
                    {
                        // The equipped value comes from GetEquippedStat on that item's level, not
                        // from the matched attribute's Value. For example, equipped 40 against a
                        // card value of 55 gives an increase arrow.
                        int equippedGearStat = GetEquippedStat(gearAttributeType, equippedGearLevel);

                        if (equippedGearStat < gearAttributeValue)
                        {
                            statArrow.gameObject.SetActive(true);
                            statArrow.color = TextUtils.increaseColor;
                            return;
                        }
                        else if (equippedGearStat == gearAttributeValue)
                        {
                            statArrow.gameObject.SetActive(false);
                            return;
                        }
                        else if (equippedGearStat > gearAttributeValue)
                        {
                            statArrow.gameObject.SetActive(true);
                            statArrow.color = TextUtils.decreaseColor;
                            statArrow.rectTransform.Rotate(0, 0, 180);
                            return;
                        }
                    }
                }
            }
        }

        if (!hasMatchingSlot)
        {
            statArrow.gameObject.SetActive(true);
            statArrow.color = TextUtils.increaseColor;
            return;
        }
    }


    /// <summary>
    /// Maps an attribute subtype string to the matching ItemLevel getter. Any other subtype yields
    /// 0, which CompareStats treats as lower than any positive card value.
    /// </summary>
    private int GetEquippedStat(string attributeSubtype, ItemLevel gearLevel)
    {
        switch (attributeSubtype)
        {
            case "attack":
                return gearLevel.GetAttack();

            case "defense":
                return gearLevel.GetDefense();

            case "speed":
                return gearLevel.GetSpeed();

            case "health":
                return gearLevel.GetHealth();

            case "load":
                return gearLevel.GetLoad();

            case "monster_attack":
                return gearLevel.GetMonsterAttack();

            default:
                return 0;
        }

    }

    /// <summary>
    /// Puts the shared disabled material on both the icon and the background glow.
    /// </summary>
    public void SetDisabledMaterial()
    {

        gearIcon.material = disabledMaterial;
        gearBackgroundGlow.material = disabledMaterial;
        
    }

    /// <summary>
    /// Shows the main HUD's shared view-gear panel first, then hands it this card's item with true
    /// as the second argument.
    /// </summary>
    private void ViewGear()
    {
        UIController uiController = UIController.GetUIController();

        ActivityManager.Show(uiController.mainHudPanel.viewGearPanel, false);

        uiController.mainHudPanel.viewGearPanel.SetGear(gear, true);
    }
}
