using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;

public class FacilityOverviewStatPanel : WindowPanel
{
    public Image categoryIcon;
    public Text categoryName;
    public RectTransform scrollviewTransform;
    public GameObject scrollingElement;
    
    public Sprite efficiencyIcon;
    public Sprite productionSpeedIcon;
    public Sprite combatIcon;
    public Sprite deploymentIcon;
    public Sprite heroIcon;
    public Sprite knowledgeIcon;
    public Sprite droneIcon;
    public Sprite worldIcon;
    
    List<GameObject> scrollElements = new List<GameObject>();

    #region localization references
    /*WARNING: Do not delete or change the text contained by the [Translate()] tags. 
    These are localization keys used for pulling localized text. Automated systems rely 
    on these values to both extract text for localization, and to pull localized
    text in game. Changing these values will cause this text to no longer be localizable.*/

    [Translate("Overview")]
    public const string facility_overview_overview = "facility_overview_overview";

    #endregion

    /// <summary>
    /// Rebuilds the list for one category, with ClearStats running first. If the type has no stat
    /// list, the lookup then throws, leaving the panel empty with the previous icon and title.
    /// </summary>
    public void Init(OverviewPanelType type)
    {
        ClearStats();
        FacilityOverviewStat[] stats = FacilityOverviewMainPanel.GetStatObjectFromOverviewCategory(type);

        categoryIcon.sprite = GetIcon(type);
        categoryName.text = LanguageContext.GetScriptLanguageEntry(EnumUtils.GetFacilityOverviewName(type), null);

        // One row per stat, in array order.
        for(int i=0; i<stats.Length; i++)
        {
            //Instantiate prefab
            GameObject listElementInstance = UnityUtils.InstantiateFromPrefab(scrollingElement,scrollviewTransform);
            ComponentPanelFacilityOverviewStat displayPanel = listElementInstance.GetComponent<ComponentPanelFacilityOverviewStat>();
			
            //Add to list
            scrollElements.Add(listElementInstance);

            displayPanel.Init(stats[i]);
        }
    }

    #region Icon Management

    /// <summary>
    /// Init reaches this only after the stat lookup, which throws for any type without a case
    /// there. The null default therefore applies only to a type added to that switch but not to
    /// this one.
    /// </summary>
    private Sprite GetIcon(OverviewPanelType type)
    {
        switch (type)
        {
            case OverviewPanelType.efficiency:
                return efficiencyIcon;
            case OverviewPanelType.productionSpeed:
                return productionSpeedIcon;
            case OverviewPanelType.combat:
                return combatIcon;
            case OverviewPanelType.deployment:
                return deploymentIcon;
            case OverviewPanelType.hero:
                return heroIcon;
            case OverviewPanelType.knowledge:
                return knowledgeIcon;
            case OverviewPanelType.drone:
                return droneIcon;
            case OverviewPanelType.world:
                return worldIcon;
            default:
                return null;
        }
    }

    #endregion
    
    //Clear all previous elements
    void ClearStats()
    {
        UnityUtils.ClearGameObjectList(scrollElements);
    }
	
    public void ClosePanelOnClick()
    {
        ActivityManager.Close(true);
    }

    public void BackPanelOnClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
