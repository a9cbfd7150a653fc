/*
 * Shows resource storage and resource protection for each structure level, taking each value from
 * the first entry of that level's storage and protection currency arrays.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelSupplyDepot : ExtendedInfoPanelStructure
{
    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        CurrencyMold[] currencies = levelMold.storage;
        CurrencyMold[] protections = levelMold.protection;

        // Both arrays must be non-empty, and only the first currency of each is displayed.
        long effectiveStorage = currencies[0].quantity;
        long effectiveProtections = protections[0].quantity;

        string storage = CostUtils.LargeValueFormat(effectiveStorage);
        string protection = CostUtils.LargeValueFormat(effectiveProtections);

        newScrollElement.dataFields[0].text = storage;
        newScrollElement.dataFields[1].text = protection;

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every level gets a row, because this panel reads currency arrays rather than stats.
    /// </summary>
    protected override bool ValidateLevel(StructureLevelMold levelMold)
    {
        return true;
    }

    /// <summary>
    /// Fixed gui labels replace the base stat-name discovery, so IdentifyStatNames is not run for
    /// this panel.
    /// </summary>
    protected override void LabelColumns(StructureMold structure)
    {
        dataFieldLabels[0].text = LanguageContext.GetGuiLanguageEntry("~gui_resource_storage");
        dataFieldLabels[1].text = LanguageContext.GetGuiLanguageEntry("~gui_resource_protection");
    }
}
