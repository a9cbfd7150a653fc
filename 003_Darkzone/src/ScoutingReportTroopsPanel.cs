/*
 * Fills the troops section of a scouting report. Init labels the header and a unit count, then
 * delegates power, hero and per-unit rows to three helpers that each show or hide their own part.
 * Detailed data is preferred over estimates: a total or a targetUnits list comes before estimates
 * or unit types. The unit rows are instantiated under unitListTransform and tracked in
 * unitScrollElements, so each Init destroys the previous report's rows first. The header object
 * lives outside and follows this panel's active state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Utils;

public class ScoutingReportTroopsPanel : MonoBehaviour
{
    public GameObject troopsHeader;
    public Text troopsHeaderLabel;
    public Text troopsPresent;
    public GameObject troopPowerContainer;
    public Text troopPowerValue;
    public Text troopPowerLabel;
    public GameObject heroPanel;
    public GameObject unitBreakdownPanel;
    public Text heroStatus;
    public Text heroName;
    public Text heroLevel;
    public Image heroPortrait;
    public GameObject assistingUnitsHeader;
    public GameObject scrollingComponent;
    public RectTransform unitListTransform;

    /// <summary>
    /// Localization keys looked up through LanguageContext; the chosen key depends on the tile kind
    /// and the scout level.
    /// </summary>
    [Translate("Units Present: ")]
    private static readonly string troopsPresentString = "scout_report_troops_present";
    [Translate("None")]
    private static readonly string troopsPresentNone = "scout_report_troops_present_none";
    [Translate("Estimated Units Present: ")]
    private static readonly string estimatedTroopsPresentString = "scout_report_estimated_troops_present";
    [Translate("Unit Power: ")]
    private static readonly string troopPowerString = "scout_report_troop_power";
    [Translate("Aliens Present: ")]
    private static readonly string aliensPresentString = "scout_report_aliens_present";
    [Translate("Alien Power: ")]
    private static readonly string alienPowerString = "scout_report_alien_power";
    [Translate("Units")]
    private static readonly string troopsString = "scout_report_troops";
    [Translate("Level:")]
    private static readonly string levelString = "scout_report_level";

    /// <summary>
    /// Instantiated unit rows, destroyed by ClearUnits at the start of each unit breakdown.
    /// </summary>
    private List<GameObject> unitScrollElements = new List<GameObject>();

    public void Init( InteractScoutMarchNotification notification ){

        // The owner name is appended only for an owned, non-city target; city reports and unowned
        // tiles show the plain header.
        if( notification.targetOwnerUid != 0 && notification.city == null ){
            troopsHeaderLabel.text = LanguageContext.GetScriptLanguageEntry( troopsString ) + ": <color=white>" + notification.targetOwnerName + "</color>";
        }
        else{
            troopsHeaderLabel.text = LanguageContext.GetScriptLanguageEntry( troopsString );
        }

        long troopCount = GetTroopsPresent( notification );
        // Both 0 and the -1 "no data" result display as the None entry.
        string troops = ( troopCount > 0 ) ? TextUtils.DisplayShortenedValue( troopCount ) : LanguageContext.GetScriptLanguageEntry( troopsPresentNone );

        // The label is chosen by tile kind and scout level, not by which source GetTroopsPresent
        // used. Alien tiles always say aliens, and scout level 0 marks the count as an estimate.
        if( notification.location != null && notification.location.IsUnitTile() ){
            troopsPresent.text = LanguageContext.GetScriptLanguageEntry( aliensPresentString ) + "<color=white>" + troops + "</color>";
        }
        else if( notification.scoutLevel == 0 ){
            troopsPresent.text = LanguageContext.GetScriptLanguageEntry( estimatedTroopsPresentString ) + "<color=white>" + troops + "</color>";
        }
        else{
           troopsPresent.text = LanguageContext.GetScriptLanguageEntry( troopsPresentString ) + "<color=white>" + troops + "</color>";
        }
       
        HandleTroopPower( notification );
        HandleHero( notification );
        HandleUnitBreakdown( notification );
    }

    /// <summary>
    /// Sources are tried in order: totalUnits, the summed targetUnits quantities,
    /// estimateTotalUnits, then the summed unit-type counts. For example, with totalUnits null and
    /// unit quantities 120 and 30, the result is 150. With no source, the result is -1.
    /// </summary>
    private long GetTroopsPresent( InteractScoutMarchNotification notification ){
        if( notification.totalUnits != null ){
            return ( (long)notification.totalUnits );
        }
        else if( notification.targetUnits != null && notification.targetUnits.Count > 0 ){
            long totalUnits = 0;
            foreach( Unit unit in notification.targetUnits ){
                totalUnits += unit.Quantity;
            }
            return totalUnits;
        }
        else if( notification.estimateTotalUnits != null ){
            return ( (long)notification.estimateTotalUnits );
        }
        else if( notification.targetUnitTypes != null && notification.targetUnitTypes.Count > 0 ){
            long totalUnits = 0;
            foreach( KeyValuePair<UnitType,long> unit in notification.targetUnitTypes ){
                totalUnits += unit.Value;
            }
            return totalUnits;
        }

        return -1;
    }

    private void HandleHero( InteractScoutMarchNotification notification ){
        if( notification.heroName != null ){
            heroPanel.SetActive( true );
            // heroIcon is cast to HeroAvatarType to choose the portrait sprite.
            heroPortrait.sprite = ResourceManager.GetHeroThumbnailSpriteResource( EnumUtils.GetHeroThumbnailAvatarSpriteName( (HeroAvatarType)notification.heroIcon ) );
        
            // Without XP the level cannot be worked out, so the name is shown without a rank and
            // the level as "?".
            if( notification.heroXp != null ){
                int level = HeroUtils.CalculateLevel( ( long )notification.heroXp );
                HeroRankType heroRank = EnumUtils.GetHeroRankPrefixFromLevel( level );
                string rank = GameScene.GetHeroRank( heroRank );

                heroName.text = rank + " " + notification.heroName;
                heroLevel.text = LanguageContext.GetScriptLanguageEntry( levelString ) + " " + level;
            }
            else{
                heroName.text = notification.heroName;
                heroLevel.text = LanguageContext.GetScriptLanguageEntry( levelString ) + " ?";
            }
        }
        else{
            heroPanel.SetActive( false );
        }
    }

    private void HandleTroopPower( InteractScoutMarchNotification notification ){
        // Only the label depends on the tile kind; the value below is only shown when a detailed
        // targetUnits list exists, never for totals, estimates or unit types.
        if( notification.location != null && notification.location.IsUnitTile() ){
            troopPowerLabel.text = LanguageContext.GetScriptLanguageEntry( alienPowerString );
        }
        else{
            troopPowerLabel.text = LanguageContext.GetScriptLanguageEntry( troopPowerString );
        }

        if( notification.targetUnits != null && notification.targetUnits.Count > 0 ){
            troopPowerContainer.SetActive( true );
            troopPowerValue.text = TextUtils.DisplayShortenedValue( notification.targetUnits.GetCurrentPower() );
        }
        else{
            troopPowerContainer.SetActive( false );
        }
    }

    private void HandleUnitBreakdown( InteractScoutMarchNotification notification ){
        // Runs before either branch, so rows from an earlier report never mix with the new ones,
        // even when the breakdown ends up hidden.
        ClearUnits();

        if( notification.targetUnits != null && notification.targetUnits.Count > 0 ){
            unitBreakdownPanel.SetActive( true );
            ListUnits( unitListTransform, notification.targetUnits, notification.targetOwnerUid );
        }
        else if( notification.targetUnitTypes != null && notification.targetUnitTypes.Count > 0 ){
            unitBreakdownPanel.SetActive( true );
            bool colorChange = false;
            foreach( KeyValuePair<UnitType,long> unit in notification.targetUnitTypes ){
                GameObject newComponent = AddUnitComponent();
                unitScrollElements.Add( newComponent );
                ScoutingReportUnitComponent unitCompenent = newComponent.GetComponent<ScoutingReportUnitComponent>();
                unitCompenent.Init( LanguageContext.GetServerLanguageEntry( unit.Key.Name ), unit.Value );
                
                // colorChange starts false, so the second, fourth and later even-numbered rows get
                // the odd background.
                if( colorChange ){
                    unitCompenent.background.color = TextUtils.oddColor;
                }
                colorChange = !colorChange;
            }
        }
        else{
            unitBreakdownPanel.SetActive( false );
        }
    }

    private void ListUnits( RectTransform parentTransform, List<Unit> unitList, long unitOwner ){
        bool colorChange = false;
        for( int i = 0; i < unitList.Count; i++ ){
            var unit = unitList[ i ];

            // An owner id of 0 shows every unit. Otherwise units belonging to anyone else are
            // skipped, and because continue comes before the toggle, the colour alternation only
            // counts rows that are shown.
            if( unit.Owner != unitOwner && unitOwner != 0 ){
                continue;
            }

            GameObject unitComponentGo = AddUnitComponent( parentTransform );
            unitScrollElements.Add( unitComponentGo );

            ScoutingReportUnitComponent unitCompenent = unitComponentGo.GetComponent<ScoutingReportUnitComponent>();
            unitCompenent.Init( LanguageContext.GetServerLanguageEntry( unit.Name ), unit.Quantity );

            if( colorChange ){
                unitCompenent.background.color = TextUtils.oddColor;
            }
            colorChange = !colorChange;
        }
    }

    private GameObject AddUnitComponent( RectTransform parent ){
        GameObject newComponent = GameObject.Instantiate( scrollingComponent );
        newComponent.transform.SetParent( unitListTransform );
        // SetParent keeps world scale by default, so the local scale is reset to one to fit the
        // list layout.
        newComponent.transform.localScale = Vector3.one;
        return newComponent;
    }

    private GameObject AddUnitComponent(){
        return AddUnitComponent( unitListTransform );
    }

    private GameObject AddAssistingUnitsHeader(){
        GameObject newComponent = GameObject.Instantiate( assistingUnitsHeader );
        newComponent.transform.SetParent( unitListTransform );
        newComponent.transform.localScale = Vector3.one;
        return newComponent;
    }

    private void ClearUnits(){
        foreach( GameObject unit in unitScrollElements ){
            GameObject.Destroy( unit );
        }
        unitScrollElements.Clear();
    }

    /// <summary>
    /// The header is a separate object, so it has to follow this panel's active state by hand.
    /// </summary>
    void OnEnable(){
        troopsHeader.gameObject.SetActive( true );
    }

    void OnDisable(){
        troopsHeader.gameObject.SetActive( false );
    }
}
