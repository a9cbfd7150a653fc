/*
 * Shows another player's profile and drives its action buttons for messaging, blocking, alliance
 * invites, trade and reinforcement. DoInit stores the target player and profile type. The Handle*
 * methods then set each button's style from the current player's realm, home structures, alliance
 * and block list. The click handlers read that style back from the button sprite to decide whether
 * to act or to explain why they cannot. Trade and reinforce may first switch the HUD to the world
 * map and finish in a one-shot state-change handler, which zooms to the target's city and opens
 * the march panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Utils;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization.Translate;
using StructureData = MeltaTro.Data.Structure;

/// <summary> 
/// Base PlayerProfile Class used to display information about a player.
/// </summary>
public class PlayerProfileBase : WindowPanel
{
	/// <summary>
	/// Player whose profile is shown; set by DoInit and read by every click handler.
	/// </summary>
	protected Player targetPlayer;
	/// <summary>
	/// Relationship category chosen for the target; HandleInviteButton acts only when it is
	/// NeutralCanInvite.
	/// </summary>
	protected PlayerProfileType profileType;

	public Button closeButton;
	public PlayerProfileBlockButton blockButton;
	public PlayerProfileSendMessageButton enemySendMessageButton;
	public Button enemyViewAllianceButton;
	public PlayerProfileSendMessageButton neutralCanInviteSendMessageButton;
	public Button neutralCanInviteInviteToAllianceButton;
	public PlayerProfileSendMessageButton neutralCannotInviteSendMessageButton;
	public PlayerProfileSendMessageButton allySendMessageButton;
	public Button allyTradeButton;
	public Button allyReinforceButton;
	public LitePanel reinforceLitePanel;
	public LitePanel reinforceRealmLitePanel;
	public LitePanel tradeLitePanel;
	public LitePanel tradeRealmLitePanel;
	public PlayerProfileTitleEditButton titleEditButton;
	public Image titleEditIcon;
	public LitePanel maxPlayersLitePanel;
	public LitePanel alreadyBlockedLitePanel;

	/// <summary>
	/// Each key constant pairs with its Translate default text, and a {0} placeholder is filled
	/// through string.Format with the player's name.
	/// </summary>
	[Translate("Invite Sent")]
	public const string inviteSent = "player_profile_invite_sent";
	[Translate("You've invited {0} to join your alliance.")]
	public const string inviteSentMessage = "player_profile_invite_sent_message";

	[Translate("Invite to Alliance")]
	public const string inviteToAlliance = "player_profile_invite_to_alliance";

	[Translate("Block {0}?")]
	public const string blockPlayerTitle = "player_profile_block_player_title";
	[Translate("{0} will no longer be able to send you private messages.You can undo this at any time from the Blocked Player list in the Settings panel.")]
	public const string blockPlayerMessage = "player_profile_block_player_message";
	[Translate("{0} Blocked")]
	public const string blockPlayerConfirmTitle = "player_profile_block_player_confirm_title";
	[Translate("{0} has been added to your Block List. You will not receive further messages.")]
	public const string blockPlayerConfirmMessage = "player_profile_block_player_confirm_message";

	/// <summary>
	/// Registers listeners with AddListener, so calling this more than once would attach every
	/// handler again and fire it several times per click.
	/// </summary>
	protected void OnAwake()
	{
		enemySendMessageButton.GetButton().onClick.AddListener(OnMessageClicked);
		enemyViewAllianceButton.onClick.AddListener(OnViewAllianceClicked);
		neutralCanInviteSendMessageButton.GetButton().onClick.AddListener(OnMessageClicked);
		neutralCanInviteInviteToAllianceButton.onClick.AddListener(OnInviteClicked);
		neutralCannotInviteSendMessageButton.GetButton().onClick.AddListener(OnMessageClicked);
		allySendMessageButton.GetButton().onClick.AddListener(OnMessageClicked);
		allyTradeButton.onClick.AddListener(OnTradeClicked);
		allyReinforceButton.onClick.AddListener(OnReinforceClicked);
		closeButton.onClick.AddListener(OnCloseButton);
		blockButton.GetButton().onClick.AddListener(OnBlockClicked);
	}

	/// <summary>
	/// Only caches its arguments; button state is set separately through the Handle* methods.
	/// </summary>
	protected virtual void DoInit (Player listPlayer, PlayerProfileType profileType)
	{
		targetPlayer = listPlayer;
		this.profileType = profileType;
	}

	/// <summary>
	/// Checks run in priority order: self, then the target's alliance, then whether the current
	/// player may invite. For example, a target with no alliance seen by a player whose alliance
	/// status is known and who holds the "invite" permission gives NeutralCanInvite. The same
	/// target seen by a player without that permission gives NeutralCannotInvite.
	/// </summary>
	public PlayerProfileType UpdatePlayeProfileType( Player targetPlayer, Player currentPlayer ) {
		PlayerProfileType profileType = PlayerProfileType.NeutralCannotInvite;

		// is this my profile?
		if ( targetPlayer.UniqueId == Player.GetCurrentPlayer().UniqueId ) {
			profileType = PlayerProfileType.Self;
		}
		// does player have alliance?
		else if ( targetPlayer.HasAlliance() ) {
			// current player in the same alliance?
			if ( currentPlayer.HasAlliance() && currentPlayer.NetworkAlliance.GetUniqueIdObject().GetUniqueId() == targetPlayer.NetworkAlliance.GetUniqueIdObject().GetUniqueId() ) {
				profileType = PlayerProfileType.Ally;
			} 
			// current player isn't in the same alliance
			else {
				profileType = PlayerProfileType.Enemy;
			}
		}
		// player doesn't have alliance
		else {
			// current player has an alliance with a known status AND has permission 'invite' ? can invite player profile type
			if ( currentPlayer.HasAlliance() && currentPlayer.NetworkAlliance.Status != AllianceStatus.UNKNOWN && Alliance.CheckPermission( currentPlayer, "invite" ) ) {
				profileType = PlayerProfileType.NeutralCanInvite;
			} 
			else {
				profileType = PlayerProfileType.NeutralCannotInvite;
			}
		}

		return profileType;
	}

	/// <summary>
	/// Disabled when the target lives in another realm. In the same realm it is enabled only if the
	/// current home has a SecurityStation. OnReinforceClicked later reads the resulting sprite back
	/// as the button's state.
	/// </summary>
	protected void HandleReinforceButton( Player profilePlayer )
	{
		if ( Player.GetCurrentPlayer().realmUID.GetUniqueId() != profilePlayer.realmUID.GetUniqueId() ) {
			ButtonUtils.ChangeButtonType( ButtonType.DisabledActive, allyReinforceButton );
			return;
		}

		StructureData securityStructure = Player.GetCurrentHome().GetStructureByBuildingType( StructureType.SecurityStation );
		if ( securityStructure != null ) {
			ButtonUtils.ChangeButtonType( ButtonType.PrimaryActive, allyReinforceButton );
		} else {
			ButtonUtils.ChangeButtonType( ButtonType.DisabledActive, allyReinforceButton );
		}
	}

	/// <summary>
	/// Same pattern as reinforcement, but trade is gated by a GlobalNetwork structure instead of a
	/// SecurityStation.
	/// </summary>
	protected void HandleTradeButton( Player profilePlayer )
	{
		if ( Player.GetCurrentPlayer().realmUID.GetUniqueId() != profilePlayer.realmUID.GetUniqueId() ) {
			ButtonUtils.ChangeButtonType( ButtonType.DisabledActive, allyTradeButton );
			return;
		}

		StructureData network = Player.GetCurrentHome().GetStructureByBuildingType( StructureType.GlobalNetwork );
		if ( network != null ) {
			ButtonUtils.ChangeButtonType( ButtonType.PrimaryActive, allyTradeButton );
		} else {
			ButtonUtils.ChangeButtonType( ButtonType.DisabledActive, allyTradeButton );
		}
	}

	public void OnMessageClicked() 
	{
		// Without a target there is nobody to open a conversation with.
		if ( targetPlayer == null ) {
			return;
		}

		ChatUtils.BeginConversation( this, targetPlayer );
	}

	/// <summary>
	/// An existing block is checked before the block limit, so an already-blocked target shows that
	/// panel even when the list is full. Otherwise a modal Yes/Cancel box asks for confirmation and
	/// the block itself happens in OnResultEvent.
	/// </summary>
	public void OnBlockClicked() 
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		BlockedPlayer blockedPlayer = currentPlayer.blockedPlayers.Find( bp => bp.Target == targetPlayer.UniqueId );

		if ( blockedPlayer != null ) {
			alreadyBlockedLitePanel.gameObject.SetActive( true );
			return;
		}
		if ( Player.GetCurrentPlayer().blockedPlayers.Count >= PlayerUtils.GetBlockedPlayerLimit() ) {
			maxPlayersLitePanel.gameObject.SetActive( true );
			return;
		}

		string title = string.Format( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.blockPlayerTitle ), targetPlayer.GetDisplayName() );
		string message = string.Format( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.blockPlayerMessage ), targetPlayer.GetDisplayName() );
		NotificationBox messageBox = NotificationBox.Show( title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Modal,  new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonYes, NotificationButtonStyle.DefaultButtonCancel } );
		messageBox.ResultEvent += OnResultEvent;
	}

	/// <summary>
	/// Unsubscribes first so that this box cannot call the handler again. Only a Yes result whose
	/// PlayerBlockTask reports success changes state: the block button is disabled, the four
	/// message buttons are restyled and a confirmation toast is shown.
	/// </summary>
	private void OnResultEvent( AbstractNotificationBox messageBox, NotificationBoxResult result )
	{
		if ( messageBox != null ) {
			messageBox.ResultEvent -= this.OnResultEvent;
		}

		if ( result == NotificationBoxResult.Yes ) {
			PlayerBlockTask blockTask = new PlayerBlockTask( targetPlayer.UniqueId, targetPlayer.Name, targetPlayer.HeroIcon );
			if ( blockTask.Execute() ) {
				blockButton.Disable();
				HandleSendMessageButton( targetPlayer.UniqueId );

				// Unlike the confirmation prompt, which formats with GetDisplayName(), the toast
				// uses the player's Name.
				string title = string.Format( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.blockPlayerConfirmTitle ), targetPlayer.Name );
				string message = string.Format( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.blockPlayerConfirmMessage ), targetPlayer.Name );
				GenericToastPanel.ShowToast( title, message, ToastStyle.Neutral );
			}
		}
	}

	public void OnViewAllianceClicked() 
	{
		// This profile's GameObject is deactivated before the alliance join panel is shown for the
		// target's alliance.
		AllianceJoinPanel allianceJoinPanelUI = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
		allianceJoinPanelUI.SetAlliance( targetPlayer.allianceUID.GetUniqueId() );
		gameObject.SetActive( false );
		ActivityManager.Show( allianceJoinPanelUI, false );
	}

	public void OnTradeClicked() 
	{
		// Whether the button is active is read from its sprite, which HandleTradeButton set
		// through ButtonUtils. Any style other than PrimaryActive counts as inactive.
		bool isActiveButton = ( allyTradeButton.GetComponent<Image>().sprite == ButtonUtils.GetSprite( ButtonType.PrimaryActive ) );
		if ( isActiveButton == true ) {
			HudStateManager hudStateManager = HudStateManager.Get();
			if ( hudStateManager != null ) {
				// Outside the world view, the HUD switches first and the march is opened by
				// OnWorldMapTransitionTradeComplete once the state reaches World.
				if ( hudStateManager.State != HudState.World ) {
					hudStateManager.ShowWorld( false );
					hudStateManager.OnStateChanged += OnWorldMapTransitionTradeComplete;
				} else {
					GoToCity();
					OpenMarchUI( MarchIntent.Delivery );
				}
			}
		} else {
			// The button was disabled for one of two reasons. If a GlobalNetwork exists, the cause
			// must be the realm mismatch, so the realm panel is shown; otherwise the
			// missing-structure panel is shown.
			StructureData network = Player.GetCurrentHome().GetStructureByBuildingType( StructureType.GlobalNetwork );
			if ( network != null ) {
				tradeRealmLitePanel.gameObject.SetActive( true );
			} else {
				tradeLitePanel.gameObject.SetActive( true );
			}
		}
	}

	public void OnReinforceClicked() 
	{
		// Mirrors OnTradeClicked, using the SecurityStation and the Assist intent instead.
		bool isActiveButton = ( allyReinforceButton.GetComponent<Image>().sprite == ButtonUtils.GetSprite( ButtonType.PrimaryActive ) );
		if ( isActiveButton == true ) {
			HudStateManager hudStateManager = HudStateManager.Get();
			if ( hudStateManager != null ) {
				if ( hudStateManager.State != HudState.World ) {
					hudStateManager.ShowWorld( false );
					hudStateManager.OnStateChanged += OnWorldMapTransitionReinforceComplete;
				} else {
					GoToCity();
					OpenMarchUI( MarchIntent.Assist );
				}
			}
		} else {
			// As with trade, an existing SecurityStation means the disable came from the realm
			// check.
			StructureData securityStructure = Player.GetCurrentHome().GetStructureByBuildingType( StructureType.SecurityStation );
			if ( securityStructure != null ) {
				reinforceRealmLitePanel.gameObject.SetActive( true );
			} else {
				reinforceLitePanel.gameObject.SetActive( true );
			}
		}
	}

	/// <summary>
	/// State changes other than World return early and leave the handler subscribed. It removes
	/// itself only once the world map is reached, so the march opens a single time.
	/// </summary>
	private void OnWorldMapTransitionReinforceComplete( HudState state ) 
	{
		HudStateManager hudStateManager = HudStateManager.Get();
		if ( hudStateManager == null || state != HudState.World ) {
			return;
		}
		hudStateManager.OnStateChanged -= OnWorldMapTransitionReinforceComplete;

		GoToCity();
		OpenMarchUI( MarchIntent.Assist );
	}

	/// <summary>
	/// Same one-shot pattern as the reinforce handler, opening the march with the Delivery intent.
	/// </summary>
	private void OnWorldMapTransitionTradeComplete( HudState state ) 
	{
		HudStateManager hudStateManager = HudStateManager.Get();
		if ( hudStateManager == null || state != HudState.World ) {
			return;
		}
		hudStateManager.OnStateChanged -= OnWorldMapTransitionTradeComplete;

		GoToCity();
		OpenMarchUI( MarchIntent.Delivery );
	}

	/// <summary>
	/// Targets the coordinates of the profile player's home city and does nothing if that city is
	/// missing. Open activities are closed before the march start panel is shown.
	/// </summary>
	private void OpenMarchUI( MarchIntent intent ) 
	{
		City city = targetPlayer.GetHome();
		if ( city == null ) {
			return;
		}
		UIController controller = UIController.GetUIController();
		MarchStartPanel marchStartUI = controller.marchUI.marchStartPanel;
		marchStartUI.Init( intent, new RealmVector( city.X, city.Y),null );
		ActivityManager.Close(false);
		ActivityManager.Show(marchStartUI, false);
	}

	/// <summary>
	/// Closes the open activities, including this profile, before zooming. A missing target or home
	/// city stops early and nothing closes.
	/// </summary>
	protected void GoToCity()
	{
		if ( targetPlayer == null ) {
			return;
		}

		City city = targetPlayer.GetHome();
		if ( city == null ) {
			LogUtils.LogWarning( "HOME CITY IS NULL!" );
			return;
		}

		ActivityManager.Close(false);
		ZoomToCity( targetPlayer );
	}

	/// <summary>
	/// Virtual so that subclasses can change how the camera reaches the city.
	/// </summary>
	protected virtual void ZoomToCity( Player targetPlayer ) 
	{
		City city = targetPlayer.GetHome();
		WorldMapController controller = WorldSelectionController.GetSelectionController().controller;
		controller.ZoomToCity( city );
	}

	private void OnInviteClicked() 
	{
		Player currentPlayer = Player.GetCurrentPlayer();

		// Invites the target into the current player's own network alliance.
		AllianceInviteTask inviteTask = new AllianceInviteTask( targetPlayer, currentPlayer.NetworkAlliance );
		bool inviteSent = inviteTask.Execute();
		if ( inviteSent ) {
			// On success the button is disabled and relabelled "Invite Sent" straight away,
			// matching the state HandleInviteButton would later compute.
			ButtonUtils.ChangeButtonType( ButtonType.Disabled, neutralCanInviteInviteToAllianceButton );
			neutralCanInviteInviteToAllianceButton.gameObject.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.inviteSent );
			GenericToastPanel.ShowToast( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.inviteSent ), string.Format( LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.inviteSentMessage ), targetPlayer.Name ), ToastStyle.Success );
		} else {
			// The task only reports success or failure, so the invite is validated again to get a
			// reason that AllianceInviteErrors can report.
			AllianceInviteTask.ValidationResult validationResult = AllianceInviteTask.Validate( targetPlayer, currentPlayer.NetworkAlliance, true );
			AllianceInviteErrors.ReportError( validationResult );
		}
	}

	public void HandleInviteButton() 
	{
		Player currentPlayer = Player.GetCurrentPlayer();

		// Applies only to neutral targets who can be invited; other profile types have no invite
		// button to update.
		if ( profileType != PlayerProfileType.NeutralCanInvite ) {
			return;
		}

		// check if current player invited target player before
		AllianceInvite invite = currentPlayer.NetworkAlliance.GetInvite( targetPlayer );

		// A full alliance wins over every other case. Otherwise the button is active only when
		// there is no unexpired invite and the target's home realm equals the alliance realm.
		// Every remaining case, including a target in another realm, is labelled "Invite Sent".
		if ( currentPlayer.RetrieveAlliance().NetworkMemberCount >= AllianceUtils.GetAllianceInviteLimit() ) {
			ButtonUtils.ChangeButtonType( ButtonType.Disabled, neutralCanInviteInviteToAllianceButton );
			neutralCanInviteInviteToAllianceButton.gameObject.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry( "alliance_button_full" );
		}
		//if target player doesn't have invite from current player and is in current users realm
		else if ( ( invite == null || invite.IsExpired() ) && targetPlayer.HomeRealm == currentPlayer.RetrieveAlliance().RealmUid ) {
			//set invite player to alliance button 
			ButtonUtils.ChangeButtonType( ButtonType.PrimaryActive, neutralCanInviteInviteToAllianceButton );
			neutralCanInviteInviteToAllianceButton.gameObject.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.inviteToAlliance );
		}
		// display sent button
		else {
			ButtonUtils.ChangeButtonType( ButtonType.Disabled, neutralCanInviteInviteToAllianceButton );
			neutralCanInviteInviteToAllianceButton.gameObject.GetComponentInChildren<Text>().text = LanguageContext.GetScriptLanguageEntry( PlayerProfileBase.inviteSent );
		}
	}

	/// <summary>
	/// Restyles all four message buttons, not just the visible one, so the right one is correct
	/// whichever profile layout is active.
	/// </summary>
	protected void HandleSendMessageButton( long targetUid )
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		BlockedPlayer blockedPlayer = currentPlayer.blockedPlayers.Find( bp => bp.Target == targetUid );

		bool blocked = ( blockedPlayer != null );
		allySendMessageButton.UpdateStyle ( !blocked );
		enemySendMessageButton.UpdateStyle ( !blocked );
		neutralCanInviteSendMessageButton.UpdateStyle ( !blocked );
		neutralCannotInviteSendMessageButton.UpdateStyle ( !blocked );
	}

	/// <summary>
	/// The block limit is checked before the target's own entry. With a full list the button is
	/// disabled even for a player who is not yet blocked.
	/// </summary>
	protected void HandleBlockedPlayer( long targetUid )
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		blockButton.Show( currentPlayer.UniqueId != targetUid ); // we can't block ourselves silly.


		int blockedPlayerLimit = PlayerUtils.GetBlockedPlayerLimit();
		if ( currentPlayer.blockedPlayers.Count >= blockedPlayerLimit ) {
			blockButton.Disable();
			return;
		}

		BlockedPlayer blockedPlayer = currentPlayer.blockedPlayers.Find( bp => bp.Target == targetUid );
		if ( blockedPlayer != null ) {
			blockButton.Disable();
		} else {
			blockButton.Enable();
		}
	}

	public void OnCloseButton() 
	{
		// Closing steps back through the activity stack instead of only hiding this panel.
		ActivityManager.Back();
	}

	/// <summary>
	/// Always true, so this panel blocks input to what lies beneath it.
	/// </summary>
	public override bool BlockInput() 
	{
		return true;
	}
}
