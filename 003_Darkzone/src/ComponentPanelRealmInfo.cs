/*
 * Fills a realm summary card with the localized name, open or closed state, age, population, top
 * alliance and top player, and lets the player move the world map to that realm. Init must run
 * first, because it stores the realm that the view button uses later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class ComponentPanelRealmInfo : MonoBehaviour
{
	public Text regionName;
	public Text regionState;
	public Text regionAge;
	public Text regionPopulation;
	public Text controllingAllianceNameAndTag;
	public Text topPlayerWithNameAndTag;

	private Realm currentRealm;
	
	public void Init( Realm realm )
	{
		// Kept so OnViewRealmButtonClick can switch the map to this realm later.
		currentRealm = realm;

		regionName.text = LanguageContext.GetScriptLanguageEntry( "region_colon" ) + " " + realm.GetName();
		regionState.text = LanguageContext.GetScriptLanguageEntry( RegionUtils.IsClosedRegion( realm ) ? "closed_region" : "open_region" );
		regionAge.text = LanguageContext.GetScriptLanguageEntry( "region_age" ) + " " + RegionUtils.GetAgeTranslatedEntry( realm.Age ); 
		regionPopulation.text = LanguageContext.GetScriptLanguageEntry( "region_population" ) + " " + RegionUtils.GetPopulationTranslatedEntry( realm.Population );

		// When the realm has no top alliance, the line is blanked so it never keeps text from a
		// previous realm.
		if ( realm.TopAllianceMold != null ) {
			controllingAllianceNameAndTag.text = LanguageContext.GetScriptLanguageEntry( "region_controlling_alliance" ) + " [" + realm.TopAllianceMold.tag + "] " + realm.TopAllianceMold.name;
		} else {
			controllingAllianceNameAndTag.text = String.Empty;
		}

		if ( realm.TopPlayerMold != null ) {
			topPlayerWithNameAndTag.text = LanguageContext.GetScriptLanguageEntry( "region_top_player" ) + " " + realm.TopPlayerMold.name;
		} else {
			topPlayerWithNameAndTag.text = String.Empty;
		}
	}

	public void OnViewRealmButtonClick()
	{
		// A click before Init has no realm to show, so it only logs a warning.
		if ( currentRealm == null ) {
			LogUtils.LogWarning( "Current realm is not set when switching realms!" );
			return;
		}

		GameScene gameScene = GameScene.Get();
		// Without a game scene there is no world map, so nothing changes and the panel stays open.
		if ( gameScene != null ) {
			gameScene.worldMapController.worldMapView.SetViewingRealm( currentRealm.UniqueId );
			ActivityManager.Close( true );
		}
	}
}
