/*
 * Warns players that their realm is shutting down, showing the transfer deadline and the first
 * realm they may relocate to, and moves the map to that realm on request. CheckRealmClosure reads
 * the realm from the realm cache, or requests it and waits for the update event. Display then
 * queues the panel behind any running activity and passes the relocate realm to
 * BlackoutEventRewardPanel. After the map shows the new realm, the alliance's members are loaded
 * to find a hive position among those already in that realm.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;

using MeltaTro.Data;

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Globalization;

using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientFramework.Utils;
using MeltaTro.Scene;

public class RegionClosurePanel : WindowPanel
{
	[Translate( "Transfer by {0}", false )]
	public const string TransferBy = "region_transfer_by";

	[Translate( "Your Region is Closing Soon!", false )]
	public const string RegionClosingSoon = "region_closing_soon";

	[Translate( "This region will be closing soon & be merged with a more active region! Choose your new spot in {0} now, or be moved automatically when the time runs out.\n\nAll players have been given a Relocate Facility item. Use it to move your Facility voluntarily, and we'll grant you some great rewards! Your Alliance will also be moved to the new region!", false )]
	public const string RegionMovingInfo = "region_moving_info";

	public Text info;
	public Button viewNewRegionButton;
	public Text viewNewRegionLabel;
	public GameObject viewNewRegionSpinner;

	public Text regionClosingTimer;

    public BlackoutEventRewardPanel blackoutEventRewardPanel;
    
	/// <summary>
	/// Set by CheckRealmClosure or by the realm update callback; every later step reads
	/// relocateAllowed from it.
	/// </summary>
	private Realm currentRealm;

	private ViewRegionAction regionAction;

	public void CheckRealmClosure()
	{
		Player player = Player.GetCurrentPlayer();
		// A player without a realm id has no realm that could close.
		if ( !player.realmUID.HasUniqueId() ) {
			return;
		}

		long realmUid = player.realmUID.GetUniqueId();
		RealmCache realmCache = RealmController.Get().GetRealmCache( realmUid );

		currentRealm = realmCache.Realm;
		if ( currentRealm != null ) {
			if ( currentRealm.Shutdown ) {
				Display();
			}
		}
		else {
			// Avoids a second request while one is in progress, but the listener is added in both
			// cases.
			if ( !realmCache.IsRequestingRealm() ) {
				realmCache.RequestRealm();
			}

			realmCache.RealmUpdateEvent += OnRealmInitialUpdate;
		}
	}

	private void UpdateRealmClosingTimer( Realm realm )
	{
		// The deadline text is shown only while the shutdown time is set and still in the future;
		// otherwise the general closing-soon message is used.
		bool timerActive = realm.ShutdownTime > 0 && TimerManager.GetServerTimeSeconds() < realm.ShutdownTime;
		if ( timerActive ) {
			string dateLabel = TextUtils.AddColorTags( $"<b>{FormatTimerLabel(realm.ShutdownTime)}</b>", TextUtils.highlightedHex );
			regionClosingTimer.text = string.Format( LanguageContext.GetScriptLanguageEntry( TransferBy ), dateLabel );
		} else {
			regionClosingTimer.text = LanguageContext.GetScriptLanguageEntry( RegionClosingSoon );
		}
	}

	private void UpdateMovingRegionInfo()
	{
		// Only the first allowed relocate realm is named, the same one that OnVisitRegionClick and
		// the reward panel use.
		string movingRealmName = currentRealm.relocateAllowed[0].Name;
		info.text = string.Format( LanguageContext.GetScriptLanguageEntry( RegionMovingInfo ), movingRealmName );
	}

	private string FormatTimerLabel( long targetDate )
	{
		return DateDisplay( targetDate, Player.GetCurrentPlayer().Language );
	}

	public static string DateDisplay( long timestamp, string language )
	{
		// Converts Unix seconds to a date and then to device local time. "f" is the full date with
		// short time pattern, formatted in the player's language culture, or in the current
		// culture when language is null.
		var offset = CommonTimeUtils.FromUnixTimeSeconds( timestamp );
		var time = offset.DateTime;

		if ( language == null ) {
			return time.ToLocalTime().ToString( "f" );
		}

		var c = new CultureInfo( language );
		return time.ToLocalTime().ToString( "f", c );
	}

	private void OnRealmInitialUpdate( object sender, EventArgs e )
	{
		RealmCache realmCache = sender as RealmCache;

		// Clean up listener
		realmCache.RealmUpdateEvent -= OnRealmInitialUpdate;

		if ( realmCache == null || realmCache.Realm == null ) {
			LogUtils.LogError( "Unable to retrieve realm" );
			return;
		}

		currentRealm = realmCache.Realm;
		if ( currentRealm.Shutdown ) {
			Display();
		}
	}

	private void Display()
	{
		// Queue up the closure admin after current stuff and art
		if ( ActivityManager.HasActivity() ) {
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			activityManager.LastActivityEnded += OnActivityEnded;
		} else {
			ShowPanel();
		}

		// Runs right after queuing, so the reward check happens whether the closure panel is shown
		// now or later.
		blackoutEventRewardPanel.CheckBlackoutEventReward( currentRealm.relocateAllowed[ 0 ].Realm );
	}

	private void OnActivityEnded( IActivity source )
	{
		if ( ActivityManager.HasActivity() ) {
			return;
		}

		// ShowPanel refreshes the timer and info text here, so they use the time of display rather
		// than the time the panel was queued.
		ShowPanel();

		ActivityManager activityManager = ActivityManager.GetActivityManager();
		activityManager.LastActivityEnded -= OnActivityEnded;
	}
	
	private void ShowPanel()
	{
		UpdateRealmClosingTimer( currentRealm );
		UpdateMovingRegionInfo();
		ActivityManager.Show( this, PanelType.Window, true );
	}

	public void OnVisitRegionClick()
	{
		// Optimistic render and use existing system
		ToggleViewNewRegionButtonStyle( false );

		if ( currentRealm.relocateAllowed != null && currentRealm.relocateAllowed.Count > 0 ) {
			long realmUid = currentRealm.relocateAllowed[ 0 ].Realm;

			// Show closing region
			regionAction = new ViewRegionAction( realmUid );

			// True means the view changed at once; otherwise completion arrives through
			// RegionCompleted.
			bool instant = regionAction.ShowRegion();

			if ( instant ) {
				OnRegionCompleted();
			} else {
				// Wait for the view to occur before transfer
				regionAction.RegionCompleted += OnRegionCompleted;
			}
		}
	}

	private void OnRegionCompleted()
	{
		// Also harmless on the instant path, because removing a handler that was never added does
		// nothing.
		regionAction.RegionCompleted -= OnRegionCompleted;

		ToggleViewNewRegionButtonStyle( true );
		ActivityManager.Close( true );

		// Update player's alliance members' realm
		Player player = Player.GetCurrentPlayer();

		// The member lookup runs only for players in an alliance whose network data is loaded.
		if ( player.HasAlliance() && player.NetworkAlliance != null ) {
			GetAllianceMembers( player );
		}
	}

	private void ToggleViewNewRegionButtonStyle( bool active )
	{
		ButtonType type = active ? ButtonType.GreenLight : ButtonType.GreyMediumAction;
			
		ButtonUtils.ChangeButtonType( type, viewNewRegionButton );
		viewNewRegionLabel.color = active ? Color.white : TextUtils.inactiveColor;
		
		viewNewRegionSpinner.SetActive( !active );
	}

	public void OnCloseClick()
	{
		ActivityManager.Close( false );
	}

	public void OnMoreInfoClick()
	{
		UIController uiController = UIController.GetUIController();

		RegionTransferInfoPanel regionTransferPanel = uiController.mainHudPanel.regionTransferInfoPanel;
		regionTransferPanel.Init( currentRealm );
		ActivityManager.Show( regionTransferPanel );
	}

	private void GetAllianceMembers( Player player )
	{
		GameSession session = GameSession.GetCurrentSession();
		if ( session == null ) {
			return;
		}

		AllianceContainer container = session.GetAllianceSystemCache().GetContainer( player.allianceUID.GetUniqueId() );
		var members = container.LookupMembers();

		// If we don't already have the full member set, request and listen for update
		if ( members == null ) {
			container.MembersRetrieved += OnMembersRetrieved;
		}
		else {
			HandleMembersRetrieved( player, members );
		}
	}

	private void OnMembersRetrieved( object sender, EventArgs e )
	{
		Player player = Player.GetCurrentPlayer();
		if ( player == null ) {
			return;
		}

		GameSession session = GameSession.GetCurrentSession();
		if ( session == null ) {
			return;
		}

		AllianceContainer container = session.GetAllianceSystemCache().GetContainer( player.allianceUID.GetUniqueId() );
		container.MembersRetrieved -= OnMembersRetrieved;

		// The sender is expected to be the member list itself; any other sender ends here, after
		// the handler has unsubscribed.
		var members = sender as List<Player>;
		if ( members == null ) {
			return;
		}

		HandleMembersRetrieved( player, members );
	}

	private void HandleMembersRetrieved( Player player, List<Player> members )
	{
		long relocateRealmUid = currentRealm.relocateAllowed[ 0 ].Realm;

		// Get list of members in the relocate realm
		List<Player> relocateMembers = new List<Player>();
		// Keeps only members whose realm id equals the relocate realm; if there are none, no hive
		// position is looked up.
		for ( int i = 0; i < members.Count; ++i ) {
			if ( members[ i ].realmUID.GetUniqueId() == relocateRealmUid ) {
				relocateMembers.Add( members[ i ] );
			}
		}

		// Get alliance's destination hive within relocating realm
		if ( relocateMembers.Count > 0 ) {
			RegionUtils.FindHivePosition( relocateMembers );
		}
	}

	public override bool BlockInput()
	{
		return true;
	}
}
