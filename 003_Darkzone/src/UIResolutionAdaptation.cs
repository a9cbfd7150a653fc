/*
 * Switches the HUD between PC and mobile layouts. SetTargetResolutionMode stores the mode, sets
 * the CanvasScaler reference resolution, and then runs PerformAdaptations, which reads the stored
 * mode through IsPC and so depends on the field being set first. PerformAdaptations resizes many
 * inspector-assigned panels on one axis each with SetSizeWithCurrentAnchors and adjusts a few
 * layout elements. Unassigned references are skipped, so those panels keep their authored size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIResolutionAdaptation : MonoBehaviour
{
    #region Targe Resolution Mode

	/// <summary>
	/// Serialized, so it also holds the value set in the inspector. IsPC treats every value other
	/// than PC as mobile.
	/// </summary>
	public UIResolutionMode uiResolutionMode;

    /// <summary>
    /// Must be assigned: SetTargetResolutionMode writes its referenceResolution for PC and Mobile
    /// without a null check.
    /// </summary>
    public CanvasScaler gameCanvasScaler;

    /// <summary>
    /// The switch has no default, so any other mode value leaves both the field and the reference
    /// resolution unchanged. PerformAdaptations still runs with the previous mode.
    /// </summary>
    public void SetTargetResolutionMode(UIResolutionMode mode)
    {
        switch (mode)
        {
            case UIResolutionMode.PC:
            {
                uiResolutionMode = UIResolutionMode.PC;
                
                // With the scaler in scale-with-screen-size mode, a 1920x1080 screen under the
                // 2800x1575 reference gets a factor of 1080/1575 ≈ 0.686. A 1400-unit PC panel is
                // therefore drawn 960 pixels tall, the same as the mobile normal height at factor
                // 1.
                gameCanvasScaler.referenceResolution = pcReferenceResolution;
                break;
            }
            case UIResolutionMode.Mobile:
            {
                uiResolutionMode = UIResolutionMode.Mobile;
                
                gameCanvasScaler.referenceResolution = mobileReferenceResolution;
                break;
            }
        }

        PerformAdaptations();
    }

    /// <summary>
    /// The single branch point for every PC-or-mobile size choice below.
    /// </summary>
    public bool IsPC()
    {
		return uiResolutionMode == UIResolutionMode.PC;
    }
    #endregion

    /// <summary>
    /// Panel roots to resize; any of them may be left null and is then skipped.
    /// </summary>
    public RectTransform activeSilosRect;
    public RectTransform alienReportRect;
    public RectTransform allianceBulletinBoardEditRect;
    public RectTransform allianceRecommendedRect;
    public RectTransform allianceCreateRect;
    public GridLayoutGroup allianceCreateIconBank;
    public RectTransform allianceJoinRect;
    public RectTransform allianceInformationRect;
    public RectTransform allianceLogRect;
    public RectTransform allianceStoreRect;
    public RectTransform allianceStoreCategoryRect;
    public RectTransform allianceCachesRect;
    public RectTransform bookmarksRect;
	public RectTransform buffsRect;
	public RectTransform buffsPurchaseRect;
	public RectTransform bundleContentsRect;
	public RectTransform casinoChipsPurchaseRect;
	public RectTransform containmentRect;
	public RectTransform deploymentsRect;
	public RectTransform eventPanelRect;
	public RectTransform facilityOverviewArmyRect;
	public RectTransform facilityOverviewCapacityRect;
	public RectTransform facilityOverviewResourcesRect;
	public RectTransform facilityOverviewStatRect;
	public RectTransform hangarBayRect;
	public RectTransform helpPanelRect;
	public RectTransform heroSkillTreeRect;
	public RectTransform heroAddXPRect;
	public RectTransform heroEditRect;
	public RectTransform heroOverviewRect;
	public RectTransform incomingMarchReportRect;
	public RectTransform itemsPanelSingleResourcesRect;
	public RectTransform itemsPanelRect;
	public RectTransform itemsPanelScrollRect;
	public RectTransform itemsPanelCategoriesRect;
	public RectTransform itemsPanelResourcesRect;
	public RectTransform inventoryRect;
	public RectTransform marchBoostRect;
	public RectTransform marchDeployRect;
	public RectTransform marchDropshipSelectionRect;
	public RectTransform medicalBayRect;
	public RectTransform missionsRect;
	public RectTransform notificationsRect;
	public RectTransform nuclearLaunchRect;
	public RectTransform outpostTroopInformationRect;
	public RectTransform operationsRect;
	public RectTransform playerProfileExpandedRect;
	public RectTransform premiumShopRect;
	public RectTransform productionRect;
	public RectTransform rankingsRect;
	public RectTransform regionStatusInfoRect;
	public RectTransform researchTreeDefensiveRect;
    /// <summary>
    /// Each research tree has a bottom container whose preferred width is set alongside the tree's
    /// panel width.
    /// </summary>
    public LayoutElement researchDefensiveBottomContainer;
	public RectTransform researchTreeOffensiveRect;
    public LayoutElement researchOffensiveBottomContainer;
    public RectTransform researchTreeDroneRect;
    public LayoutElement researchDroneBottomContainer;
    public RectTransform researchTreeSpecialRect;
    public LayoutElement researchSpecialBottomContainer;
    public RectTransform researchTreeOperationsRect;
    public LayoutElement researchOperationsBottomContainer;
    public RectTransform reinforcementsRect;
	public RectTransform settingsRect;
	public RectTransform siloLeaderboardRect;
	public RectTransform tradeRect;
	/// <summary>
	/// Layout elements whose preferred height is switched between modes in PerformAdaptations.
	/// </summary>
	public LayoutElement tradeSelectAllyContainer;
    public LayoutElement tradeSelectResourceContainer;
	public RectTransform unitHelpRect;
	public RectTransform unitOverviewRect;
	public RectTransform vipLevelInfoRect;
	public RectTransform vipPointsPurchaseRect;
	public RectTransform vipTimePurchaseRect;

	public RectTransform deploymentsTroopInformationRect;
	public RectTransform scoutingReportRect;
	public RectTransform speedupRect;
	public RectTransform buildNewStructureRect;
	public RectTransform fullBattleReportRect;

    /// <summary>
    /// Both reference resolutions are 16:9, so switching modes changes only the overall scale, not
    /// the aspect.
    /// </summary>
    private Vector2 mobileReferenceResolution = new Vector2(1920f, 1080f);
    private Vector2 pcReferenceResolution = new Vector2(2800f, 1575f);

	
	/// <summary>
	/// Mobile sizes in mobile reference units: the normal height is 960 and the short height is
	/// 780.
	/// </summary>
	private float mobileNormalPanelHeight=960;
	private float mobileShortPanelHeight = 780;
    private float mobileNormalPanelWidth=1530;

    /// <summary>
    /// PC sizes in PC reference units; the tall height of 1400 maps to 960 on screen under the PC
    /// reference.
    /// </summary>
    private float pcNormalPanelHeight = 1200f;
    private float pcTallPanelHeight = 1400f;
    private float pcWidePanelWidth = 2100f;

	/// <summary>
	/// SetSizeWithCurrentAnchors keeps the anchors and changes only the size along the given axis,
	/// adjusting offsets for stretched anchors. The size used depends on the mode stored at call
	/// time.
	/// </summary>
	private void SetPanelHeight(RectTransform panel, float pcHeight, float mobileHeight)
    {
		if (panel != null)
        {
			panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, IsPC() ? pcHeight : mobileHeight);   
		}	
	}

	/// <summary>
	/// Width counterpart of SetPanelHeight, with the same null skip and mode check.
	/// </summary>
	private void SetPanelWidth(RectTransform panel, float pcWidth, float mobileWidth)
    {
		if (panel != null)
        {
			panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, IsPC() ? pcWidth : mobileWidth);
		}
    }
    
    /// <summary>
    /// Private and called only from SetTargetResolutionMode, so panels keep their prefab sizes
    /// until a mode is set. Each panel changes on one axis only, and the other axis stays as
    /// authored.
    /// </summary>
    private void PerformAdaptations()
    {
		#region Good
		SetPanelHeight(activeSilosRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(alienReportRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		// A custom PC height of 900, paired with the short mobile height.
		SetPanelHeight(allianceBulletinBoardEditRect, 900f, mobileShortPanelHeight);
		SetPanelHeight(allianceRecommendedRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceCreateRect, pcNormalPanelHeight, mobileNormalPanelHeight);
        if (allianceCreateIconBank != null)
        {
            // Icon cells are 210 on PC and 140 on mobile, a ratio of 1.5.
            allianceCreateIconBank.cellSize = IsPC() ? new Vector2(210f, 210f) : new Vector2(140f, 140f);
        }
		SetPanelHeight(allianceJoinRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceInformationRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceLogRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceStoreRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceStoreCategoryRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(allianceCachesRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(bookmarksRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(buffsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(buffsPurchaseRect, pcTallPanelHeight, mobileNormalPanelHeight);
		// Normal height on PC but the short 780 height on mobile.
		SetPanelHeight(bundleContentsRect, pcNormalPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(casinoChipsPurchaseRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(containmentRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(deploymentsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(eventPanelRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(facilityOverviewArmyRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(facilityOverviewCapacityRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(facilityOverviewResourcesRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(facilityOverviewStatRect, pcTallPanelHeight, mobileNormalPanelHeight);
		
		// These panels are widened rather than heightened: 2100 on PC against 1530 on mobile.
		SetPanelWidth(hangarBayRect, pcWidePanelWidth, mobileNormalPanelWidth);
		SetPanelWidth(helpPanelRect, pcWidePanelWidth, mobileNormalPanelWidth);
		SetPanelWidth(heroSkillTreeRect, pcWidePanelWidth, mobileNormalPanelWidth);
		
		SetPanelHeight(heroAddXPRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(heroEditRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(heroOverviewRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(incomingMarchReportRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(itemsPanelSingleResourcesRect, pcTallPanelHeight, mobileNormalPanelHeight);

		// A custom PC width of 1860, narrower than the 2100 wide-panel width.
		SetPanelWidth(itemsPanelRect, 1860f, mobileNormalPanelWidth);

		if (itemsPanelScrollRect != null)
        {
			// Only the x of the upper-right offset differs: 0 on PC and 331 on mobile, which
			// extends the scroll area's right edge past its anchor. The y of 302.8 is the same in
			// both modes.
			itemsPanelScrollRect.offsetMax = IsPC() ? new Vector2(0, 302.8f) : new Vector2(331, 302.8f);
		}

		SetPanelHeight(itemsPanelCategoriesRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(itemsPanelResourcesRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(inventoryRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(marchBoostRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(marchDeployRect, pcNormalPanelHeight, mobileNormalPanelHeight);
		SetPanelWidth(marchDropshipSelectionRect, pcWidePanelWidth, mobileNormalPanelWidth);
		SetPanelHeight(medicalBayRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(missionsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(notificationsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(nuclearLaunchRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(outpostTroopInformationRect, pcNormalPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(operationsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(playerProfileExpandedRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(premiumShopRect, pcTallPanelHeight, mobileNormalPanelHeight);
		
		// A custom PC width of 1880.
		SetPanelWidth(productionRect, 1880f, mobileNormalPanelWidth);

		SetPanelHeight(rankingsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(regionStatusInfoRect, pcNormalPanelHeight, mobileShortPanelHeight);
		
		// For each research tree, the bottom container is 80 units narrower than its panel: 2100
		// against 2020 on PC, and 1530 against 1450 on mobile.
		SetPanelWidth(researchTreeDefensiveRect, pcWidePanelWidth, mobileNormalPanelWidth);
        if (researchDefensiveBottomContainer != null)
        {
            researchDefensiveBottomContainer.preferredWidth = IsPC() ? 2020f : 1450f;    
        }

		SetPanelWidth(researchTreeOffensiveRect, pcWidePanelWidth, mobileNormalPanelWidth);
        if (researchOffensiveBottomContainer != null)
        {
            researchOffensiveBottomContainer.preferredWidth = IsPC() ? 2020f : 1450f;
        }
        
		SetPanelWidth(researchTreeDroneRect, pcWidePanelWidth, mobileNormalPanelWidth);
        if (researchDroneBottomContainer != null)
        {
            researchDroneBottomContainer.preferredWidth = IsPC() ? 2020f : 1450f;
        }
        
		SetPanelWidth(researchTreeSpecialRect, pcWidePanelWidth, mobileNormalPanelWidth);
        if (researchSpecialBottomContainer != null)
        {
            researchSpecialBottomContainer.preferredWidth = IsPC() ? 2020f : 1450f;
        }
        
		SetPanelWidth(researchTreeOperationsRect, pcWidePanelWidth, mobileNormalPanelWidth);
        if (researchOperationsBottomContainer != null)
        {
            researchOperationsBottomContainer.preferredWidth = IsPC() ? 2020f : 1450f;
        }

		SetPanelHeight(reinforcementsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(settingsRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(siloLeaderboardRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(tradeRect, pcTallPanelHeight, mobileNormalPanelHeight);
		
        // The trade selection containers are 1000 tall on PC and 470 on mobile, set through
        // preferredHeight rather than the rect size.
        if (tradeSelectAllyContainer != null)
        {
	        tradeSelectAllyContainer.preferredHeight = IsPC() ? 1000 : 470f;
        }

	    if (tradeSelectResourceContainer != null)
        {
	        tradeSelectResourceContainer.preferredHeight = IsPC() ? 1000 : 470f;
        }

		// These three panels use the short mobile height, while their PC height is tall.
		SetPanelHeight(unitHelpRect, pcTallPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(unitOverviewRect, pcTallPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(vipLevelInfoRect, pcTallPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(vipPointsPurchaseRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(vipTimePurchaseRect, pcTallPanelHeight, mobileNormalPanelHeight);
		
		// Uses the short mobile height, like the troop information panels above.
		SetPanelHeight(deploymentsTroopInformationRect, pcTallPanelHeight, mobileShortPanelHeight);
		SetPanelHeight(scoutingReportRect, pcTallPanelHeight, mobileNormalPanelHeight);
		SetPanelHeight(speedupRect, pcTallPanelHeight, mobileNormalPanelHeight);
		// Build-new-structure panel uses the wide width, like the research trees.
		SetPanelWidth(buildNewStructureRect, pcWidePanelWidth, mobileNormalPanelWidth);
		SetPanelHeight(fullBattleReportRect, pcTallPanelHeight, mobileNormalPanelHeight);
		#endregion
    }
}
