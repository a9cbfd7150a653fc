/*
 * Builds a scrolling leaderboard for one realm and one top-list type. The two alliance types get
 * alliance rows, and every other type gets player rows. Init clears old rows and looks the list up
 * in the session's top-list cache. If the list is empty, Init shows a spinner and subscribes to
 * the container's retrieval event, and OnToplistAvailable then fills the header and rows. The
 * stored topListType lets that callback ignore results for a type that is no longer shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;

using MeltaTro.Data;
using MeltaTro.Scene;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class RankingsPanel : WindowPanel
{
	// Top List Containers
	public RankingHeaderComponent rankingHeader;

	// Player Profile
	public RankingPlayerProfileMenu playerProfile;

	// Translation Tags
	[Translate( "No Alliance", false )] public const string NoAllianceTextTag = "no_alliance_text";
	[Translate( "sectors", false )]	    public const string sectorsTag = "sectors_ranking_text";
	[Translate( "units", false )]	    public const string unitsTag = "units_ranking_text";
	[Translate( "Unranked: You are not in an Alliance", false)]  public const string unrankedAllianceTag = "unranked_alliance_tag";

	// Panel references
	public Text                 headerLabel;

	// Scroll Panel
	public GameObject           loadingSwirlPanel;
	public GameObject           scrollingPanel;
	public Transform            scrollingTransform;

	// Row elements
	public GameObject           spawnablePlayerComponent;
	public GameObject           spawnableAllianceComponent;

	/// <summary>
	/// Holds every row the populate methods spawn, so the next Init can remove them before it
	/// builds a new list.
	/// </summary>
	private List<GameObject>    listElements = new List<GameObject>();

	/// <summary>
	/// Set by Init and compared in OnToplistAvailable; PopulateAllianceList also reads it to choose
	/// territory or power rows and the matching weekly position.
	/// </summary>
	private RealmTopListType    topListType;

	public void Awake()
	{ }

	void OnEnable()
	{
	}

	public void Init( long realmUID, RealmTopListType toplist )
	{
		rankingHeader.Hide();
		topListType = toplist;
		
		// Clearing before the lookup means a list that still has to be fetched never shows rows
		// from the previous type or realm.
		UnityUtils.ClearGameObjectList( listElements );

		GameSession session = GameSession.GetCurrentSession();

		// Try to grab the list
		ToplistContainer toplistContainer = session.GetToplistCache().GetContainer( ( int )toplist );

		headerLabel.text = LanguageContext.GetScriptLanguageEntry( RealmTopListTypeConverter.GetName( toplist ) );

		switch ( toplist )
		{
			case RealmTopListType.AlliancePower:
			case RealmTopListType.AllianceTerritory:
			{
				List<Alliance> topAllianceList = toplistContainer.LookupAllianceToplist( realmUID );

				// An empty list is handled like a missing one, so a realm with no ranked entries
				// keeps waiting for the callback.
				if ( topAllianceList == null || topAllianceList.Count <= 0 ) {
					// Did not retrieve the list, wait for container callback
					toplistContainer.ToplistRetrieved += OnToplistAvailable;
					EnableSpinner();
					return;
				}

				break;
			}
			default:
			{
				List<Player> topPlayerList = toplistContainer.LookupPlayerToplist( realmUID );

				if ( topPlayerList == null || topPlayerList.Count <= 0 ) {
					// Did not retrieve the list, wait for container callback
					toplistContainer.ToplistRetrieved += OnToplistAvailable;
					EnableSpinner();
					return;
				}

				break;
			}
		}

		// Reached only when the cached list had entries; the header and rows then read from the
		// container, not from the local list looked up above.
		PopulatePlayerInfo( toplistContainer );
		PopulateList( toplistContainer );
	}

	public void PopulatePlayerInfo( ToplistContainer toplistContainer )
	{
		rankingHeader.Init( toplistContainer.GetPosition(), toplistContainer.GetToplistType() );
	}

	public void PopulateList( ToplistContainer toplistContainer )
	{
		switch ( toplistContainer.GetToplistType() )
		{
			case RealmTopListType.AlliancePower:
			case RealmTopListType.AllianceTerritory:
				PopulateAllianceList( toplistContainer.GetAlliances(), toplistContainer.GetPosition() );
				break;
			default:
				PopulateTopPlayerList( toplistContainer.GetPlayers(), toplistContainer.GetPosition(), toplistContainer.GetToplistType() );
				break;
		}
	}

	private void OnToplistAvailable( object sender, EventArgs e )
	{
		DisableSpinner();

		// The sender is cast directly, so this handler must only be subscribed to ToplistContainer
		// events. It unsubscribes before the type check, so each subscription runs at most once,
		// even when its result is discarded.
		ToplistContainer toplistContainer = ( ToplistContainer )sender;

		toplistContainer.ToplistRetrieved -= OnToplistAvailable;

		if ( topListType != toplistContainer.GetToplistType() )
		{
			// We don't care about this case
			return;
		}

		PopulatePlayerInfo( toplistContainer );
		PopulateList( toplistContainer );
	}
	
	private void PopulateTopPlayerList( List<Player> players, int position, RealmTopListType toplistType )
	{
		if ( players == null ) {
			return;
		}

		// Row backgrounds alternate: the first row has its Image disabled, the second has it
		// enabled, and so on.
		bool oddRow = false;
		for ( int i = 0; i < players.Count; i++ )
		{
			GameObject rowObject    = UnityUtils.InstantiateFromPrefab( spawnablePlayerComponent, scrollingTransform );
			LeaderboardRankPlayer rank  = rowObject.GetComponent<LeaderboardRankPlayer>();

			rowObject.GetComponent<Image>().enabled = oddRow;
			oddRow = !oddRow;

			listElements.Add( rowObject );

			// Ranks start at 1, but position is compared with the zero-based index, so position 0
			// bolds the row shown as rank 1.
			int currentRank = i + 1;
			rank.Init( currentRank, players[ i ], toplistType );

			if ( i == position ) {
				rank.playerNameText.fontStyle = FontStyle.Bold;
				rank.playerTagText.fontStyle = FontStyle.Bold;
			}
		}
	}
	
	private void PopulateAllianceList( List<Alliance> allianceList, int positionValue )
	{
		if ( allianceList == null ) {
			return;
		}

		Player player = Player.GetCurrentPlayer();

		bool oddRow = false;
		for ( int i = 0; i < allianceList.Count; i++ )
		{
			Alliance alliance = allianceList[ i ];

			GameObject rowObject    = UnityUtils.InstantiateFromPrefab( spawnableAllianceComponent, scrollingTransform );
			LeaderboardRankAlliance rank  = rowObject.GetComponent<LeaderboardRankAlliance>();

			listElements.Add( rowObject );

			rowObject.GetComponent<Image>().enabled = oddRow;
			oddRow = !oddRow;

			var allianceUid = alliance.UID.GetUniqueId();

			string tag;
			// The player's own alliance gets the friendly color, an alliance found in the player's
			// alliance's napAlliances gets the pact color, and every other alliance gets the enemy
			// color.
			if ( player.allianceUID.GetUniqueId() == allianceUid )
			{
				tag = TextUtils.AddColorTags( $"[{alliance.Tag}]", TextUtils.friendlyHex );
			}
			else if ( player.HasAlliance() && player.NetworkAlliance != null &&
				player.NetworkAlliance.napAlliances.Find( napAlliance => napAlliance.Alliance == allianceUid ) != null )
			{
				tag = TextUtils.AddColorTags( $"[{alliance.Tag}]", TextUtils.pactHex );
			}
			else
			{
				tag = TextUtils.AddColorTags( $"[{alliance.Tag}]", TextUtils.enemyHex );
			}

			// Picks the alliance's weekly position for the current list type; when nothing
			// matches, Find returns the type's default value, which is passed on to the row.
			ToplistPosition position = alliance.weeklyPositions.Find( ( ToplistPosition p ) => p.Toplist == ( int )topListType );

			// Only the two alliance types initialize the row; any other type leaves it as spawned.
			if ( topListType == RealmTopListType.AllianceTerritory )
			{
				rank.InitTerritory( i + 1, allianceUid, alliance.Name, tag, alliance.NetworkMemberCount, alliance.Territory, position );
			}
			else if ( topListType == RealmTopListType.AlliancePower )
			{
				rank.InitPower( i + 1, allianceUid, alliance.Name, tag, alliance.NetworkMemberCount, alliance.NetworkPower, position );
			}

			// Uses the same zero-based comparison as the player list.
			if ( i == positionValue ) {
				rank.allianceNameText.fontStyle = FontStyle.Bold;
				rank.allianceTagText.fontStyle = FontStyle.Bold;
			}
		}
	}

	void OnDisable()
	{
		DisableSpinner();

		if ( GameInformation.Get().MemoryAvailability == MemoryAvailability.Limited ) {
		}		
	}

	private void EnableSpinner()
	{
		loadingSwirlPanel.SetActive( true );
	}

	private void DisableSpinner()
	{
		loadingSwirlPanel.gameObject.SetActive( false );
	}

	public void OnRankingsButtonBackClick()
	{
		ActivityManager.Back();
	}

	public void OnRankingsButtonCloseClick()
	{
		ActivityManager.Close( true );
	}

	long GetCurrentViewingRealmUid()
	{
		long uid = Player.GetCurrentPlayer().realmUID.GetUniqueId();
		GameScene gameScene = GameScene.Get();

		if ( gameScene == null ) {
			return uid;
		}

		long viewingRealm = gameScene.worldMapController.worldMapView.GetViewingRealm();

		// A negative viewing realm from the map, or a missing game scene, falls back to the
		// player's own realm.
		return ( viewingRealm < 0 ) ? uid : viewingRealm;
	}

	public override bool BlockInput()
	{
		return true;
	}
}
