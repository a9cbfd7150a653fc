using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Info panel for resource producers. It shows hourly output with bonuses, storage, current fill,
/// fill percentage and the time until the building is full.
/// </summary>
public class BuildingInfoResourceProducer : BuildingInfoBaseClass
{
    /// <summary>
    /// The current amount of production the resource producer produces at its current level, shown in a related text field.
    /// </summary>
    public Text currentProductionValue;
    /// <summary>
    /// The bonus amount of production a resource producer produces including external sources, shown in a related text field.
    /// </summary>
    public Text bonusProductionValue;
    /// <summary>
    /// The currency icon shown next to the storage capacity.
    /// </summary>
    public Image capacityCurrency;
    /// <summary>
    /// The currency icon shown next to the production value.
    /// </summary>
    public Image productionCurrency;
    /// <summary>
    /// The max amount stored in a resource producer till it can no longer store more, shown in a related text field.
    /// </summary>
    public Text storageCapacity;
    /// <summary>
    /// The image for showing the production status (full, empty or generating) of the resource producer.
    /// </summary>
    public Image statusImage;
    /// <summary>
    /// The text field for showing the production status (full, empty or generating) of the resource producer.
    /// </summary>
    public Text buildingStatusText;
    /// <summary>
    /// The text field for showing the percentage filled of the resource producer.
    /// </summary>
    public Text currentPercentageFull;
    /// <summary>
    /// The slider that shows the percentage filled of the resource producer.
    /// </summary>
    public Slider capacitySlider;
    /// <summary>
    /// The text field for showing the time until the resource producer is full.
    /// </summary>
    public Text timeUntilFull;
    /// <summary>
    /// The amount currently stored in a resource producer structure.
    /// </summary>
    public Text structureCurrentValue;

    /// <summary>
    /// A text tag for formatted text that shows the time remaining until a resource producer is full.
    /// </summary>
    [Translate("{0} until full")]
    public const string timeUntilFullTag = "building_info_resource_producer_time_until_full";

    /// <summary>
    /// A text tag for text that shows that the resource producer is full.
    /// </summary>
    [Translate("FULL CAPACITY")]
    public const string statusFullTag = "building_info_resource_producer_status_full";

    /// <summary>
    /// A text tag for text that shows that the resource producer is empty.
    /// </summary>
    [Translate("Empty")]
    public const string statusEmptyTag = "building_info_resource_producer_status_empty";

    /// <summary>
    /// A text tag for text that shows that the resource producer is currently generating.
    /// </summary>
    [Translate("Harvesting")]
    public const string statusHarvestingTag = "building_info_resource_producer_status_harvesting";

    /// <summary>
    /// The array of sprites representing each building type.
    /// </summary>
    public Sprite[] buildingSprites;
    /// <summary>
    /// The array of sprites representing each currency resource type.
    /// </summary>
    public Sprite[] currencySprites;
    //*********************************************************************
    //*  * Functions that override functions from parent class
    //*********************************************************************
    /// <summary>
    /// Populates the information pane with information about this particular resource producer.
    /// </summary>
    /// <param name="structure">The resource producer for which to show information.</param>
    public override void PopulateInfoPanel(Structure structure)
    {
        // Bring up base class's common elements
        base.PopulateInfoPanel(structure);

        // Get the level information for the data
        StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel();
        //
        // get a list of all generated resource currencies
        //
        List<Currency> generatedResources = structureLevel.GeneratedResources;
        // Both stay zero when the level generates nothing, so the fill-time calculation below
        // yields a zero rate and a zero duration.
        long productionAmount = 0;
        long totalBonus = 0;

        if (generatedResources != null && generatedResources.Count > 0)
        {
            //
            // Show production rate for the building - first get the base case
            //
            productionAmount = generatedResources[0].Quantity;
            // The generated quantity is treated as per minute. For example, 25 per minute is shown
            // as 1500 per hour.
            long basedProductionPerHr = productionAmount * 60;
            currentProductionValue.text = CostUtils.LargeValueFormat(basedProductionPerHr);

            //
            // Second - check what is the currency type of this building generated resource 
            //
            CurrencyType currencyType = generatedResources[0].Subtype.GetCurrencyType();
            double researchMultiplier = CostUtils.GetResearchModifierValue(currencyType);
            double heroSkillMultiplier = CostUtils.GetHeroSkillModifierValue(currencyType);

            // Each bonus is floored on its own before summing. For example, a multiplier of 0.15
            // on 1500 per hour gives 225.
            long researchBonus = (long)Math.Floor(researchMultiplier * basedProductionPerHr);
            long heroSkillBonus = (long)Math.Floor(heroSkillMultiplier * basedProductionPerHr);
            //
            // Third - get potential boost bonus (premium)
            //
            long boostPerHr = CostUtils.GetBoostBonus(currencyType, basedProductionPerHr);
            //
            // Fourth - get potential bonus from VIP 
            //
            long vipBonus = CostUtils.GetVipBonus(currencyType, basedProductionPerHr);
            //
            // toggle the total bonus string based on whether there is any bonus
            //
            totalBonus = researchBonus + heroSkillBonus + boostPerHr + vipBonus ;

            // A total of zero or less hides the bonus line instead of showing "+0".
            if (totalBonus > 0)
            {
                //
                // If there is a bonus, then set the value
                //
                bonusProductionValue.gameObject.SetActive(true);
                bonusProductionValue.text = "+" + CostUtils.LargeValueFormat(totalBonus);
            }
            else // no bonus, hide the text
            {
                bonusProductionValue.gameObject.SetActive(false);
            }
         }
        else
        {
            // No production values, so just show 0
            currentProductionValue.text = "0";
            bonusProductionValue.gameObject.SetActive(false);
        }
        
        //
        // We need the total production per minute. We need to add all bonuses up, and convert it back to per minute
        //
        long totalProductionPerMinute = productionAmount + (long)Mathf.Floor(totalBonus / 60);
        
        // Get images right for the building
        assignImages(structure.StructureType);

        // Show the maximum storage this building may have
        List<Currency> limits = structureLevel.GenerateLimits;
        // Only the first limit is used. A level with no limits shows a capacity of 0.
        long capacity = (limits != null && limits.Count > 0) ? limits[0].Quantity : 0;
        storageCapacity.text = CostUtils.LargeValueFormat(capacity);

        //
        // Show the amount currently stored
        //
        List<Currency> currencies = structure.CurrencySet.GetCurrencies();
        long current = 0;
        // Only the first stored currency counts. An empty set leaves the stored amount at 0.
        if (currencies.Count != 0)
        {
            Currency currency = currencies[0];
            current = currency.Quantity;
        }
        // pug the current amountof resource/total capacity
        structureCurrentValue.text = current.LargeValueFormat() + "/" + capacity.LargeValueFormat();
        //
        // Next run the production bar and intialize it
        //
        //
        // find out the percentage filled (round it up)
        //
        int percentage = CostUtils.GetPercentage(current, capacity);
        //
        // Set the text value to the percentage
        //
        currentPercentageFull.text = percentage.ToString() + "%";
        //
        // Based on percentage, run the slider
        //
        capacitySlider.value = percentage;
        //
        // If the percentage shows that there is no room for more, then place proper staus text
        //
        if (percentage == 100) // full status
        {
            // The status text compares exact values only: 100 means full, 0 means empty, and
            // anything else counts as harvesting.
            buildingStatusText.text = "<b>"  +  LanguageContext.GetScriptLanguageEntry(statusFullTag) + "</b>";
            timeUntilFull.enabled = false;
        }
        else if (percentage == 0) // no resources in it
        {
            buildingStatusText.text = LanguageContext.GetScriptLanguageEntry(statusEmptyTag);
            timeUntilFull.enabled = true;
        }
        else // still generating, show time that it takes to generate
        {
            buildingStatusText.text = LanguageContext.GetScriptLanguageEntry(statusHarvestingTag);
            timeUntilFull.enabled = true;
        }
        //
        // calculate how much time remains
        //
        long amountRemainInBuilding = capacity - current;
        // This divides in whole numbers and gives minutes despite the variable name. For example,
        // 3000 free at a base of 25 plus a bonus of 1200 per hour (1200/60 = 20, so 45 per minute)
        // gives 66. A zero rate shows a zero duration.
        long secondsRemain = totalProductionPerMinute > 0 ? amountRemainInBuilding / totalProductionPerMinute : 0;
        // Multiplying by 60 turns the minute count into seconds before formatting.
        string productionTimeDurationText = TimeUtils.GetTimeDurationTextLargeNumbers((int)(secondsRemain * 60));
        timeUntilFull.text =
            string.Format(
                LanguageContext.GetScriptLanguageEntry(timeUntilFullTag),
                "<color=#9AD5FE><b>" +
                productionTimeDurationText +
                "</b></color>");
    }
    
    /// <summary>
    /// Assigns images based on the type of resource producer
    /// </summary>
    /// <param name="type">The type of structure this is.</param>
    void assignImages(StructureType type)
    {
        // The sprite arrays are indexed in the order refinery, farm, market, oil rig, so both need
        // at least four entries. Other types keep whatever sprites were set before.
        switch (type)
        {
            case StructureType.AlloyRefinery:
                statusImage.sprite = buildingSprites[0];
                capacityCurrency.sprite = currencySprites[0];
                productionCurrency.sprite = currencySprites[0];
                break;
            
            case StructureType.HydroponicFarm:
                statusImage.sprite = buildingSprites[1];
                capacityCurrency.sprite = currencySprites[1];
                productionCurrency.sprite = currencySprites[1];
                break;
            
            case StructureType.BlackMarket:
                statusImage.sprite = buildingSprites[2];
                capacityCurrency.sprite = currencySprites[2];
                productionCurrency.sprite = currencySprites[2];
                break;
            
            case StructureType.OilRig:
                statusImage.sprite = buildingSprites[3];
                capacityCurrency.sprite = currencySprites[3];
                productionCurrency.sprite = currencySprites[3];
                break;
            default:
                break;
        }
    }
}
