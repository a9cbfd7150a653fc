/*
 * Fills a structure row's stat cells the same way as the base panel, except for the march currency
 * tax modifier. That stat shows the global mold's calculated value plus the level's modifier,
 * formatted as a neutral percentage.
 */
using BelsaNex.ClientUnity.Data;

public class ExtendedInfoGlobalNetwork : ExtendedInfoPanelStructure
{
    protected override void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats)
    {
        for (int i = 0; i < statMolds.Count; i++)
        {
            // If the row prefab has fewer data fields than there are columns, the row stops here
            // and the remaining columns stay unfilled.
            if (i >= newScrollElement.dataFields.Length)
            {
                LogUtils.LogWarning("Index [" + i + "] exceeds ScrollElement data fields [" + newScrollElement.dataFields.Length + "].");

                return;
            }

            UnityEngine.UI.Text dataField = newScrollElement.dataFields[i];

            //Find stat.
            string statSubtype = statMolds[i].subtype;
            // statMold may be null when a level lacks this subtype; a dash is shown then.
            StatMold statMold = stats.Get(statSubtype);

            const string globalStatSubtype = "march_currency_tax_modifier";
            if (statMold == null)
            {
                dataField.text = "-";
            }
            else if (statMold.subtype.Equals(globalStatSubtype))
            {
                StatMold globalStatMold = MoldManager.Get().GetMold<StatMold>(globalStatSubtype);

                double globalModifier = globalStatMold.CalculateValue();

                // Example: a global value of 0.05 and a level modifier of 0.1 give 0.15.
                double finalModifier = globalModifier + statMold.modifier;

                dataField.text = CostUtils.DisplayModifierAsNeutralPercentage(finalModifier);
            }
            else
            {
                dataField.text = GetTextFromStat(statMold);
            }

            //If the structure is at this level.
            if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
            {
                newScrollElement.atLevelImage.gameObject.SetActive(true);
            }
        }
    }
}
