// The game scene's data for the HUD, the chat, the settings, the account screens and the debug menu, as
// the scene file holds it (GameStart.cs calls AddHudScreens).
using Assets.Scripts.UI.Debugging;
using BelsaNex.ONE;
using MeltaTro.Scene;
using UI.Windows.Chat_Conversation;
using UI.Windows.Chat_Message;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	/// <summary>
	/// The HUD's parts: the mobile layout's (the one the game uses) settings button and chat, the video
	/// reward button, the settings screen and the account screens, the debug menu's launcher (a developer
	/// build's scene holds it) and the particle controller that the city camera's zoom drives.
	/// </summary>
	static partial void AddHudScreens(GameScene scene)
	{
		MainHUDPanel hud = scene.uiController.mainHudPanel;
		Wire(hud.mobileHUD.settingsHUDPanel.GetComponent<Button>(), hud.settingsPanel.OnSettingsButtonClick);
		AddMobileChat(hud.mobileHUD.chatPanel, hud.standaloneHUD.chatPanel.chatPanelExpanded.messageRoomPanel);

		VideoRewardHUDPanel videoReward = Host.CreateSceneObject("VideoRewardHUDPanel", typeof(VideoRewardHUDPanel)).GetComponent<VideoRewardHUDPanel>();
		videoReward.transform.SetParent(hud.transform);
		Wire(videoReward.videoReward.GetComponent<Button>(), videoReward.OnClickReward);

		AddSettings(scene.uiController);
		AddDebugMenu();

		GameObject particles = new GameObject("ParticleController");
		particles.SetActive(false);
		particles.AddComponent<ParticleController>().cityCamera = hud.hudStateManager.cityCamera;
		particles.SetActive(true);
	}

	/// <summary>
	/// The mobile HUD's chat as its prefab holds it: the mobile message room, conversation and delete
	/// panels, each layout's room with a conversation list of its own (the wiring shares one); each text
	/// area's rows made under its scroll rect's content, which the prefab sizes, its row prefabs' source
	/// types (the other players' rows translatable), a plain layout element as the row placeholder, and the
	/// alliance area's room type.
	/// </summary>
	private static void AddMobileChat(ChatPanel chat, MessageRoomPanel standaloneRoom)
	{
		ChatPanelExpanded expanded = chat.chatPanelExpanded;
		MobileMessageRoomPanel room = ReplaceHudPart<MobileMessageRoomPanel>(expanded.messageRoomPanel);
		expanded.messageRoomPanel = room;
		standaloneRoom.conversationListPanel.transform.SetParent(standaloneRoom.transform, false);
		room.conversationListPanel = Host.CreateSceneObject("conversationListPanel", typeof(ConversationListPanel)).GetComponent<ConversationListPanel>();
		room.conversationListPanel.transform.SetParent(room.transform, false);
		room.conversationPanel = ReplaceHudPart<MobileMessageConversationPanel>(room.conversationPanel);
		room.conversationPanel.otherMessagePrefab.GetComponent<MobileComponentMessageMessageTranslatable>();
		MobileDeleteMessagesPanel delete = ReplaceHudPart<MobileDeleteMessagesPanel>(room.conversationManagePanel.deleteMessagesPanel);
		Object.DestroyImmediate(delete.managePanel.gameObject);
		delete.managePanel = room.conversationManagePanel;
		room.conversationManagePanel.deleteMessagesPanel = delete;

		expanded.allianceChatPanel.roomType = ChatRoomType.Alliance;
		foreach (ChatExpandedTextAreaPanel area in new[] { expanded.realmChatPanel, expanded.allianceChatPanel })
		{
			area.scrollView = area.scrollRect.content.gameObject;
			((RectTransform)area.scrollRect.transform).sizeDelta = new Vector2(700f, 1400f);
			area.chatPlayerPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.Player;
			area.chatOtherPrefab.GetComponent<MobileComponentMessageChatTranslatable>().sourceType = ComponentMessage.SourceType.Other;
			area.chatAdminPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.Admin;
			area.chatSystemPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.System;
			area.placeholderPrefab = new GameObject("GUI Placeholder", typeof(LayoutElement));
			area.placeholderPrefab.SetActive(false);
			area.placeholderPrefab.transform.SetParent(area.transform, false);
		}
	}

	/// <summary>
	/// The settings screen: its account tab's buttons (rename, profile, blocked players) and link
	/// components, which the switch account panel links to; the general tab's support button and the
	/// support screen's submit; the mailing list button; the language tab's panel; the rename field's
	/// lengths (the player name's 3 to 16) and the rename and mailing list screens' notices, hidden until
	/// they are shown; the mailing list field takes an address.
	/// </summary>
	private static void AddSettings(UIController ui)
	{
		MainHUDPanel hud = ui.mainHudPanel;
		SettingsPanel settings = hud.settingsPanel;
		AddButton(settings.accountPanel, "Rename", settings.viewRenamePanelButton);
		AddButton(settings.accountPanel, "Profile", settings.ViewProfileButton);
		AddButton(settings.accountPanel, "Blocked Players", settings.OnOpenBlockList);
		AddButton(settings.generalPanel, "Contact Support", settings.OnContactSupport);
		Wire(settings.supportPanel.submitButton, settings.supportPanel.Send);
		Wire(settings.mailingListButton, settings.OnOpenMailingList);
		settings.languagePanel.GetComponent<LanguagePanel>();

		SwitchAccountPanel switchAccount = hud.switchAccountPanel;
		Wire(switchAccount.useButton, switchAccount.OnLinkButton);
		foreach (BaseLinkAccountComponent link in new BaseLinkAccountComponent[] {
			Host.CreateSceneObject("FacebookMobileLinkAccountComponent", typeof(FacebookMobileLinkAccountComponent)).GetComponent<FacebookMobileLinkAccountComponent>(),
			switchAccount.facebookStandaloneLinkAccountComponent, switchAccount.googlePlayMobileLinkAccountComponent,
			switchAccount.googlePlayStandaloneLinkAccountComponent, switchAccount.gameCenterLinkAccountComponent, switchAccount.steamLinkAccountComponent,
			Host.CreateSceneObject("LoginWithAmazonLinkAccountComponent", typeof(LoginWithAmazonLinkAccountComponent)).GetComponent<LoginWithAmazonLinkAccountComponent>() })
		{
			link.transform.SetParent(settings.accountPanel.transform);
			Wire(link.linkButton, link.OnConnectClick);
			Wire(link.connectedButton, link.OnConnectClick);
		}

		PlayerRenamePanel rename = hud.playerRenamePanel;
		rename.playerNameInput.minimumLength = 3;
		rename.playerNameInput.maximumLength = 16;
		foreach (LitePanel notice in new[] { rename.notEnoughMoneyLitePanel, rename.unchangedDetailsLitePanel, rename.invalidNameLitePanel, rename.uniqueNameLitePanel, rename.permittedNameLitePanel })
		{
			notice.gameObject.SetActive(false);
		}
		TutorialMailingListPanel mailingList = ui.tutorialController.tutorial28MailingListPanel;
		mailingList.emailField.contentType = InputFieldCustomised.ContentType.EmailAddress;
		mailingList.emailInvalidLitePanel.gameObject.SetActive(false);
		mailingList.emailInUsePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The debug menu's launcher, a button that opens the menu; the menu prefab's buttons that open its
	/// panels, its realm panel's prefab saved open, and the buttons of its network history and connection panels.
	/// </summary>
	private static void AddDebugMenu()
	{
		DebugMenuLauncher launcher = Host.CreateSceneObject("DebugMenuLauncher", typeof(DebugMenuLauncher), typeof(Button)).GetComponent<DebugMenuLauncher>();
		Wire(launcher.GetComponent<Button>(), launcher.ShowDebugMenu);
		DebugMenu menu = launcher.debugMenuPrefab;
		AddButton(menu.gameObject, "Profiles", menu.OpenProfilePanel);
		AddButton(menu.gameObject, "Realm", menu.OpenRealmDebugPanel);
		AddButton(menu.gameObject, "Network History", menu.OpenNetworkHistoryPanel);
		AddButton(menu.gameObject, "Connection", menu.OpenConnectionDebugPanel);
		AddButton(menu.gameObject, "Close", menu.Close);
		// The realm panel's prefab is saved open: the menu shows it by instantiating it, with no Open.
		menu.realmPanelPrefab.gameObject.SetActive(true);

		NetworkPanelDebug network = menu.networkPanelPrefab;
		Wire(network.backArrow, network.Back);
		Wire(network.forwardArrow, network.Forward);
		Wire(network.pauseButtonText.gameObject.AddComponent<Button>(), network.Pause);
		AddButton(network.gameObject, "Clear", network.ClearHistory);
		AddButton(network.gameObject, "Close", network.Close);

		ConnectionDebug connection = menu.connectionPanelPrefab;
		AddButton(connection.gameObject, "Disconnect", connection.OnDisconnect);
		AddButton(connection.gameObject, "Desync", connection.OnDesync);
		AddButton(connection.gameObject, "Error", connection.OnError);
		AddButton(connection.gameObject, "Kick", connection.OnKick);
	}

	/// <summary>
	/// The component of the type that the prefab holds in place of the declared one, with its own parts.
	/// </summary>
	private static T ReplaceHudPart<T>(Component declared) where T : Component
	{
		GameObject holder = declared.gameObject;
		for (int i = holder.transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(holder.transform.GetChild(i).gameObject);
		}
		Object.DestroyImmediate(declared);
		return holder.GetComponent<T>();
	}
}
