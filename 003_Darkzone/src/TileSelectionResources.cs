/*
 * Holds the world map's inspector-assigned references: tile info panels, indicator and canvas
 * prefabs, march visuals, march info panel objects and teleport effects. It also maps a panel type
 * to the panel to show. GetPanel resolves each TileInfoPanelType to one of the panel fields and
 * hands only March to GetMarchPanel. GetMarchPanel picks one of three march panel objects by
 * intent and, for some intents, by ownership. WorldSelectionController gets this object through
 * ResourceManager to instantiate selectionObject and nuclearReticlePrefab.
 */
using UnityEngine;



public class TileSelectionResources : AbstractResourceMap
{
	/// <summary>
	/// Serves both TileInfoPanelType.Basic and, through the default branch, any panel type GetPanel
	/// does not list.
	/// </summary>
	public TileInfoPanel emptyTilePanel;
	public TileInfoPanel resourceTilePanel;
	public TileInfoPanel cityTilePanel;
	public TileInfoPanel cityTitleTilePanel;
	public TileInfoPanel alienTilePanel;
	public TileInfoPanel outpostTilePanel;
	public TileInfoPanel wonderTilePanel;
	public TileInfoPanel siloTilePanel;
	public TileInfoPanel otherRegionTilePanel;
	public TileInfoPanel blackOpsTilePanel;
	public TileInfoPanel crashedDropshipTilePanel;
	public TileInfoPanel researchStationTilePanel;
	public TileInfoPanel invaderTilePanel;

    // Divider
    public Sprite dividerFriendly;
    public Sprite dividerNeutral;
    public Sprite dividerUnfriendly;

    // Contested Territory
    public GameObject contestedTerritoryFriendly;
    public GameObject contestedTerritoryNAP;
    public GameObject contestedTerritoryUnfriendly;

    // City Indicators
    public ResourceIndicator resourceIndicator;

    // Mine Indicators
    public ShardMineIndicator shardMinePrefab;

    //Alien Activity Indicators
    public AlienActivityCanvas alienActivityPrefab;
    public AlienActivityCanvas alienActivityMaxPrefab;
    public LocationBaseCanvas neutroniumPrefab;

    // Silos
    public SiloController missileSiloPrefab;

    //Black Ops Testing Stations
    public CovertActivityCanvas covertActivityPrefab;
    public CrashedDropshipCanvas crashedDropshipPrefab;
    public CovertTestingStationCanvas covertTestingStationPrefab;

    // Invaders
    public InvaderCanvas invaderPrefab;
    public InvaderCanvas invaderEpicPrefab;

    public OutpostCanvas sharedOutpostPrefab;
    public CityCanvas sharedCityPrefab;

    // Nuclear Reticle
    public GameObject nuclearReticlePrefab;

    // World Selection Indicator
    public GameObject selectionObject;

    // Cities
    public SimplePoolableObject cityShieldPrefab;
    public GameObject cityDestroyedPrefab;

    // Marches
    public MarchMesh marchPrefab;
    public MarchDropship dropshipPrefab;
    public RallyDropship rallyDropshipPrefab;
    public MarchBattle marchBattlePrefab;

    // March Info Panel
    public GameObject ownerAttackMarch;
    public GameObject otherAttackMarch;

    /// <summary>
    /// One object covers the assist, gather, transfer and build intents when the viewer owns the
    /// march.
    /// </summary>
    public GameObject ownerAssitOrGatherMarch;
    public GameObject otherAssitOrGatherMarch;

    /// <summary>
    /// Serves scout and delivery marches and any intent GetMarchPanel does not list, whoever owns
    /// it.
    /// </summary>
    public GameObject tradeOrScoutMarch;

    public TeleportScript teleportInPrefabFriendly;
    public TeleportScript teleportOutPrefabFriendly;

    public TeleportScript teleportInPrefabEnemy;
    public TeleportScript teleportOutPrefabEnemy;



    /// <summary>
    /// Reports a constant count of one, however many fields are assigned.
    /// </summary>
    public override int Count()
	{
		return 1;
	}

	/// <summary>
	/// selectedMarchIntent and isOwner are only read for TileInfoPanelType.March. Every other type
	/// returns a field directly, and CovertTestingStation maps to researchStationTilePanel.
	/// </summary>
	public ITileInfoPanel GetPanel(TileInfoPanelType panelType, MarchIntent selectedMarchIntent, bool isOwner)
	{
		switch (panelType)
		{
			case TileInfoPanelType.Basic: return emptyTilePanel;
			case TileInfoPanelType.City: return cityTilePanel;
			case TileInfoPanelType.CityTitle: return cityTitleTilePanel;
			case TileInfoPanelType.Outpost: return outpostTilePanel;
			case TileInfoPanelType.Resource: return resourceTilePanel;
			case TileInfoPanelType.Alien: return alienTilePanel;
			case TileInfoPanelType.March: return GetMarchPanel(selectedMarchIntent, isOwner);
			case TileInfoPanelType.Wonder: return wonderTilePanel;
			case TileInfoPanelType.Silo: return siloTilePanel;
			case TileInfoPanelType.OtherRegion: return otherRegionTilePanel;
			case TileInfoPanelType.BlackOps: return blackOpsTilePanel;
			case TileInfoPanelType.CrashedDropship: return crashedDropshipTilePanel;
			case TileInfoPanelType.CovertTestingStation: return researchStationTilePanel;
			case TileInfoPanelType.Invader: return invaderTilePanel;
			default: return emptyTilePanel;
		}
	}

	/// <summary>
	/// GetComponent runs on every call, so a march panel object without a MarchInfoPanelDetailed
	/// yields null. Example: Gather with isOwner false falls through the grouped cases to
	/// otherAssitOrGatherMarch.
	/// </summary>
	public MarchInfoPanel GetMarchPanel(MarchIntent intent, bool isOwner)
	{
		switch (intent)
		{
			case MarchIntent.Assist:
			case MarchIntent.Gather:
            case MarchIntent.Transfer:
            case MarchIntent.Build:
                if (isOwner)
				    return ownerAssitOrGatherMarch.GetComponent<MarchInfoPanelDetailed>();
                else
				    return otherAssitOrGatherMarch.GetComponent<MarchInfoPanelDetailed>();

			case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Contest:
			case MarchIntent.Secure:
			case MarchIntent.Rally:
                if (isOwner)
				    return ownerAttackMarch.GetComponent<MarchInfoPanelDetailed>();
                else
				    return otherAttackMarch.GetComponent<MarchInfoPanelDetailed>();

			// This case and default return the same object, so isOwner never matters for these
			// intents.
			case MarchIntent.AttackScout:
            case MarchIntent.Delivery:
				return tradeOrScoutMarch.GetComponent<MarchInfoPanelDetailed>();

			default:
				return tradeOrScoutMarch.GetComponent<MarchInfoPanelDetailed>();
		}
	}
}
