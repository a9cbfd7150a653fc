/*
 * Fills a level-by-level info panel for resource-producing structures, with two columns per level
 * (generation and storage) and a resource icon on each row. PopulateInfoPanel picks the icon from
 * the structure type and caches it, then hands off to the base flow. The base flow labels the
 * columns through the overridden LabelColumns and then calls PopulateScrollElement once for each
 * level. The icon and the column labels are chosen by the same five-way switch on the structure
 * type, and any other type leaves labels and icons as the prefab set them.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelResources : ExtendedInfoPanelStructure
{
    // Resource Images
    public Sprite oilResourceImage;
    public Sprite alloyResourceImage;
    public Sprite foodResourceImage;
    public Sprite techResourceImage;
    public Sprite neutroniumResourceImage;

    // Tags for the scripts
    [Translate("Oil Generation")]
    public const string oilGeneration = "oil_generation";
    /// <summary>
    /// Each constant is a key passed to LanguageContext.GetScriptLanguageEntry in LabelColumns, and
    /// the Translate attribute beside it carries the English text for that key.
    /// </summary>
    [Translate("Oil Storage")]
    public const string oilStorage = "oil_storage";
    [Translate("Alloy Generation")]
    public const string alloyGeneration = "alloy_generation";
    [Translate("Alloy Storage")]
    public const string alloyStorage = "alloy_storage";
    [Translate("Tech Generation")]
    public const string techGeneration = "tech_generation";
    [Translate("Tech Storage")]
    public const string techStorage = "tech_storage";
    [Translate("Food Generation")]
    public const string foodGeneration = "food_generation";
    [Translate("Food Storage")]
    public const string foodStorage = "food_storage";
    [Translate("Neutronium Generation")]
    public const string neutroniumGeneration = "neutronium_generation";
    [Translate("Neutronium Storage")]
    public const string neutroniumStorage = "neutronium_storage";

    /// <summary>
    /// Set once per PopulateInfoPanel call and read by every row built during that call; it stays
    /// null for structure types the switch does not cover.
    /// </summary>
    private Sprite cachedResourceSprite;

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        // This must run before base.PopulateInfoPanel, because the base call builds the rows and
        // each PopulateScrollElement reads this cached sprite.
        cachedResourceSprite = GetResourceSprite(structureMold);
        base.PopulateInfoPanel(structure, structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        // Hard cast: the scrollingElement prefab used with this panel must carry a
        // ScrollElementResource, or this throws InvalidCastException.
        var resourceElement = (ScrollElementResource)newScrollElement;
        // With no sprite for this type, both images keep whatever the prefab assigned.
        if (cachedResourceSprite != null)
        {
            resourceElement.resourceImage1.sprite = cachedResourceSprite;
            resourceElement.resourceImage2.sprite = cachedResourceSprite;
        }

        // Only the first entry of each array is shown, so each array must hold at least one
        // currency; an empty array throws IndexOutOfRangeException.
        CurrencyMold[] generate = levelMold.generate;
        CurrencyMold[] limit = levelMold.limit;

        // The first generate quantity is multiplied by 60, so a quantity of 50 is displayed as
        // 3000.
        long generationPerHour = generate[0].quantity * 60;
        long storage = limit[0].quantity;

        newScrollElement.dataFields[0].text = CostUtils.LargeValueFormat(generationPerHour);
        newScrollElement.dataFields[1].text = CostUtils.LargeValueFormat(storage);

        // Marks the row whose index equals the structure's current level; with no structure set,
        // no row is marked.
        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every level from index 1 gets a row, even one with no stats, because this panel reads
    /// generate and limit rather than stats.
    /// </summary>
    protected override bool ValidateLevel(StructureLevelMold levelMold)
    {
        return true;
    }

    /// <summary>
    /// Replaces the base stat-name discovery entirely: the labels come from fixed script language
    /// keys chosen by structure type, and unmatched types leave the labels unchanged.
    /// </summary>
    protected override void LabelColumns(StructureMold structureMold)
    {
        StructureType type = EnumUtils.GetStructureType(structureMold.subtype);
        switch (type)
        {
            case StructureType.OilRig:
                dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(oilGeneration);
                dataFieldLabels[1].text = LanguageContext.GetScriptLanguageEntry(oilStorage);
                break;
            case StructureType.AlloyRefinery:
                dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(alloyGeneration);
                dataFieldLabels[1].text = LanguageContext.GetScriptLanguageEntry(alloyStorage);
                break;
            case StructureType.HydroponicFarm:
                dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(foodGeneration);
                dataFieldLabels[1].text = LanguageContext.GetScriptLanguageEntry(foodStorage);
                break;
            case StructureType.BlackMarket:
                dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(techGeneration);
                dataFieldLabels[1].text = LanguageContext.GetScriptLanguageEntry(techStorage);
                break;
            case StructureType.HarvestOutpost:
                dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(neutroniumGeneration);
                dataFieldLabels[1].text = LanguageContext.GetScriptLanguageEntry(neutroniumStorage);
                break;
        }
    }

    /// <summary>
    /// Returns null for any type outside the five cases, which leaves the row images untouched.
    /// </summary>
    private Sprite GetResourceSprite(StructureMold structureMold)
    {
        StructureType type = EnumUtils.GetStructureType(structureMold.subtype);
        Sprite sprite = null;

        switch (type)
        {
            case StructureType.OilRig:
                sprite = oilResourceImage;
                break;
            case StructureType.AlloyRefinery:
                sprite = alloyResourceImage;
                break;
            case StructureType.HydroponicFarm:
                sprite = foodResourceImage;
                break;
            case StructureType.BlackMarket:
                sprite = techResourceImage;
                break;
            case StructureType.HarvestOutpost:
                sprite = neutroniumResourceImage;
                break;
        }

        return sprite;
    }
}
