/*
 * Builds a collapsible resource row for one currency: its icon, the amount owned, the home city's
 * storage capacity and an income breakdown. Init first computes the city-wide base income. Each
 * Set* helper then derives one bonus or penalty from that base, writes its colored text and
 * returns the amount. The returned amounts are summed into the total. The expand button and the
 * final ExpansionToggle call both use the LayoutElement's minHeight as the only record of whether
 * the row is open.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;

public class ComponentPanelFacilityOverviewResource : MonoBehaviour
{
    public Button expandButton;
    public Image resouceIcon;
    public Text resourceOwnedLabel;
    public Text resourceOwnedValue;
    public Text capacityValue;
    public Text totalIncomeValue;
    public GameObject extendedValues;
    public Text basicIncomeValue;
    public Text boostBonusValue;
    public Text vipBonusValue;
    public Text researchBonusValue;
    public Text heroBonusValue;
    public Text nuclearPenaltyValue;
    public Text titleEffectText;
    public LayoutElement layoutElement;

    /// <summary>
    /// Heights and button rotations for the two states. ExpansionToggle compares minHeight against
    /// expandedHeight exactly, so any other height counts as collapsed.
    /// </summary>
    private static int expandedHeight = 430;
    private static int expandedButtonAngle = 90;
    private static int collapsedHeight = 185;
    private static int collapsedButtonAngle = 180;

    public void Init(CurrencyType currencyType)
    {
        // Each click flips the row between its collapsed and expanded layouts.
        expandButton.onClick.AddListener(() =>
        {
            ExpansionToggle();
        });

        // Set Sprite
        string spriteName = EnumUtils.GetCurrencySpriteName(currencyType);
        resouceIcon.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);
        resourceOwnedLabel.text = LanguageContext.GetScriptLanguageEntry(EnumUtils.GetOverviewNameFromCurrencyType(currencyType));

        // Get Player Amount
        Player player = Player.GetCurrentPlayer();
        resourceOwnedValue.text = CostUtils.LargeValueFormat(player.CurrencySet.Quantity(currencyType));

        // Get Player Capacity
        City home = Player.GetCurrentHome();
        // Capacity is looked up by the currency's key, not by the CurrencyType value itself.
        long storageCapacity = home.GetCurrencyLimit(EnumUtils.GetCurrencyKey(currencyType));
        capacityValue.text = CostUtils.LargeValueFormat(storageCapacity);

        // Set Income Values
        long baseIncome = StructureUtils.GetTotalCityWideResourceGeneration(home, currencyType);
        basicIncomeValue.text = CostUtils.LargeValueFormat(baseIncome);

        // Stat subtype that a buff, VIP or title stat must equal to count toward this currency.
        string currencyModifierString = CostUtils.GetCurrencyModifierStat(currencyType);
        // Every helper multiplies the same baseIncome, so bonuses add rather than compound. For
        // example, with a base of 1000, research 0.1 and hero 0.05 give 100 + 50.
        long researchBonus = SetResearchBonus(currencyType, baseIncome);
        long heroBonus = SetHeroBonus(currencyType, baseIncome);
        long boostBonus = SetBoostBonus(currencyType, baseIncome, player, currencyModifierString);
        long vipBonus = SetVipBonus(currencyType, baseIncome, player, currencyModifierString);
        long nuclearPenalty = SetNuclearPenalty(currencyType, baseIncome, player, currencyModifierString);
        long titleEffect = SetTitle(currencyType, baseIncome, player, currencyModifierString);

        // nuclearPenalty is zero or negative and titleEffect may be negative, so both can lower
        // the total. For example, 1000 + 100 + 50 - 200 = 950.
        long totalIncome = baseIncome + researchBonus + heroBonus + boostBonus + vipBonus + nuclearPenalty + titleEffect;
        totalIncomeValue.text = CostUtils.LargeValueFormat(totalIncome);

        // Runs after setup, so the row opens when its starting minHeight differs from
        // expandedHeight and collapses when it already equals it.
        ExpansionToggle();
    }

    private long SetResearchBonus(CurrencyType currencyType, long baseIncome)
    {
        double researchBonusValue = CostUtils.GetResearchModifierValue(currencyType);
        // Floor drops the fraction of a positive product. For example, 0.15 × 999 = 149.85 becomes
        // 149.
        long totalResearchBonus = (long) System.Math.Floor(researchBonusValue * baseIncome);

        // A zero or negative result is shown as "0" in the neutral color, but the real value is
        // still returned and added to the total.
        if(totalResearchBonus > 0)
        {
            UpdateText(this.researchBonusValue, CostUtils.LargeValueFormat(totalResearchBonus), TextUtils.successColor);
        }
        else
        {
            UpdateText(this.researchBonusValue, "0", TextUtils.secondary1Color);
        }

        return totalResearchBonus;
    }

    /// <summary>
    /// Skips a missing Text reference, so the amount is still computed and returned when a label is
    /// not assigned.
    /// </summary>
    private void UpdateText(Text text, string message, Color color)
    {
        if(text == null)
        {
            return;
        }

        text.text = message;
        text.color = color;
    }

    private long SetHeroBonus(CurrencyType currencyType, long baseIncome)
    {
        double heroBonusValue = CostUtils.GetHeroSkillModifierValue(currencyType);
        // Same floor-and-color rule as the research bonus, using the hero skill modifier.
        long totalHeroBoosts = (long) System.Math.Floor(heroBonusValue * baseIncome);

        if(totalHeroBoosts > 0)
        {
            UpdateText(this.heroBonusValue, CostUtils.LargeValueFormat(totalHeroBoosts), TextUtils.successColor);
        }
        else
        {
            UpdateText(this.heroBonusValue, "0", TextUtils.secondary1Color);
        }

        return totalHeroBoosts;
    }

    private long SetBoostBonus(CurrencyType currencyType, long baseIncome, Player player, string currencyModifier)
    {
        // Text is reset to "0" first so it stays that way when no buff qualifies.
        List<Buff> buffs = player.BuffManager.GetBuffs();
        long boostBonusValue = 0;
        UpdateText(this.boostBonusValue, "0", TextUtils.secondary1Color);

        for(int i=0; i<buffs.Count; i++)
        {
            Buff buff = buffs[i];
            // Uses the first buff whose subtype matches, whose modifier is positive and whose
            // floored amount is above zero. Later matching buffs are ignored.
            if(buff.Subtype.Equals(currencyModifier) && buff.Modifier > 0)
            {
                boostBonusValue = (long) System.Math.Floor(buff.Modifier * baseIncome);
                if(boostBonusValue > 0)
                {
                    UpdateText(this.boostBonusValue, CostUtils.LargeValueFormat(boostBonusValue), TextUtils.successColor);
                    break;
                }
            }
        }

        return boostBonusValue;
    }

    private long SetVipBonus(CurrencyType currencyType, long baseIncome, Player player, string currencyModifier)
    {
        int vipLevel = player.GetVipLevel();
        IList<VipLevel> vipLevels = player.GetVipLevels();
        // The VIP table is indexed directly by the player's level, so that level must be a valid
        // index.
        List<Stat> stats = vipLevels[vipLevel].GetStats();
        long vipBonusValue = 0;

        for(int i=0; i<stats.Count; i++)
        {
            Stat stat = stats[i];

            // this effect may be multipled by resource income
            if(stat.Subtype.Equals(currencyModifier))
            {
                vipBonusValue = (long) System.Math.Floor(stat.Modifier * baseIncome);

                // Returns on the first matching stat with a positive floored amount. Otherwise the
                // last matching value, which may be zero or negative, is shown in the neutral
                // color and returned.
                if(vipBonusValue > 0)
                {
                    UpdateText(this.vipBonusValue, CostUtils.LargeValueFormat(vipBonusValue), TextUtils.successColor);
                    return vipBonusValue;
                }
            }
        }

        UpdateText(this.vipBonusValue, CostUtils.LargeValueFormat(vipBonusValue), TextUtils.secondary1Color);
        return vipBonusValue;
    }

    private long SetNuclearPenalty(CurrencyType currencyType, long baseIncome, Player player, string currencyModifier)
    {
        List<Buff> buffs = player.BuffManager.GetBuffs();
        long nuclearPenaltyValue = 0;
        UpdateText(this.nuclearPenaltyValue, "0", TextUtils.secondary1Color);

        for(int i=0; i<buffs.Count; i++)
        {
            Buff buff = buffs[i];
            // Mirrors the boost lookup for negative modifiers. Here floor moves fractions away
            // from zero: -0.2 × 999 = -199.8 becomes -200.
            if(buff.Subtype.Equals(currencyModifier) && buff.Modifier < 0)
            {
                nuclearPenaltyValue = (long) System.Math.Floor(buff.Modifier * baseIncome);
                if(nuclearPenaltyValue < 0)
                {
                    break;
                }
            }
        }

        // The label keeps its reset "0" unless a penalty was found. A found penalty is shown in
        // the problem color.
        if(nuclearPenaltyValue != 0)
        {
            UpdateText(this.nuclearPenaltyValue, CostUtils.LargeValueFormat(nuclearPenaltyValue), TextUtils.problemColor);
        }

        return nuclearPenaltyValue;
    }

    private long SetTitle(CurrencyType currencyType, long baseIncome, Player player, string currencyModifier)
    {
        long titleValue = 0;
        if(player.Title != null)
        {
            for(int i=0; i<player.Title.stats.Count; i++)
            {
                Stat stat = player.Title.stats[i];
                if(stat.Subtype.Equals(currencyModifier))
                {
                    // Unlike the other helpers, this sums every matching title stat. A null title
                    // leaves the value at zero.
                    titleValue += (long) System.Math.Floor(stat.Modifier * baseIncome);
                }
            }
        }

        // The sign of the summed value picks the success, problem or neutral color.
        if(titleValue > 0)
        {
            UpdateText(this.titleEffectText, CostUtils.LargeValueFormat(titleValue), TextUtils.successColor);
        }
        else if(titleValue < 0)
        {
            UpdateText(this.titleEffectText, CostUtils.LargeValueFormat(titleValue), TextUtils.problemColor);
        }
        else
        {
            UpdateText(this.titleEffectText, "0", TextUtils.secondary1Color);
        }
        
        return titleValue;
    }

    private void ExpansionToggle()
    {
        if (layoutElement.minHeight == expandedHeight)
        {
            ToggleExpanded(collapsedHeight, false, collapsedButtonAngle);
        }
        else
        {
            ToggleExpanded(expandedHeight, true, expandedButtonAngle);
        }
    }

    private void ToggleExpanded(int minHeight, bool isExtendedActive, int expandButtonAngle)
    {
        layoutElement.minHeight = minHeight;
        extendedValues.SetActive(isExtendedActive);
        // Assigns the button's world z rotation outright, replacing its current rotation: 90 when
        // expanded, 180 when collapsed.
        expandButton.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0f,0f, expandButtonAngle);
    }
}
