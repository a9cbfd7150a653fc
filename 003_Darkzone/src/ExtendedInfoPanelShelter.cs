/*
 * Lists a single unit capacity column for each structure level. The heading comes from a script
 * language key, and each row shows the level's unit_capacity followed by the shared units label.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelShelter : ExtendedInfoPanelCustom
{
    [Translate("Unit Capacity")]
    private static readonly string unitCapacityLabel = "shelter_unit_capacity";

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        this.structure = structure;
        PrePopulate();
        LabelHeader(structureMold.name);
        // Returning here leaves only the header visible when the mold has no levels.
        if (structureMold.levels == null) return;

        dataFieldLabels[0].text = LanguageContext.GetScriptLanguageEntry(unitCapacityLabel);

        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();
        // Only the first data field is written; any further fields in the prefab keep their
        // default text.
        Text dataField = newScrollElement.dataFields[0];
        int unitCapacity = levelMold.unit_capacity;
        string value = CostUtils.LargeValueFormat(unitCapacity) + LanguageContext.GetScriptLanguageEntry(ExtendedInfoPanelFactory.unitsLabel);
        dataField.text = value;

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }
}
