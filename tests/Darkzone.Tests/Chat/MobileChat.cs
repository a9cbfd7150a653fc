using System.Reflection;
using Darkzone.Tests.Start;
using UI.Windows.Chat_Conversation;
using UI.Windows.Chat_Message;
using UnityEngine;
using UnityEngine.UI;

namespace Darkzone.Tests.Chat
{
	/// <summary>
	/// The mobile HUD's chat as the game scene holds it. The engine stand-in's wiring makes each field's
	/// declared type, a few levels deep; the scene's chat prefab holds the mobile panels and rows, each
	/// panel wired, its rows' source types, its scroll views' rows under their content, and a plain layout element as the row
	/// placeholder (the stand-in's blank prefabs take any component they are asked for). Made once a start.
	/// </summary>
	public static class MobileChat
	{
		public static ChatPanel Get(GameStartFixture game)
		{
			PlatformSpecificHUD hud = UIController.GetUIController().mainHudPanel.GetCurrentHUD();
			if (hud.chatPanel.name != "MobileChatPanel(Clone)")
			{
				Object.Destroy(hud.chatPanel.gameObject);
				hud.chatPanel = Object.Instantiate(Prefab()).GetComponent<ChatPanel>();
				hud.chatPanel.transform.SetParent(hud.transform, false);
				game.RunUntil(() => false, 0.1);
			}
			return hud.chatPanel;
		}

		private static GameObject Prefab()
		{
			GameObject prefab = Resources.Load<GameObject>("MobileChatPanel");
			ChatPanel chat = prefab.GetComponent<ChatPanel>();
			chat.chatPanelCollapsed = Wired<ChatPanelCollapsed>(chat.chatPanelCollapsed);
			ChatPanelExpanded expanded = chat.chatPanelExpanded = Wired<ChatPanelExpanded>(chat.chatPanelExpanded);
			expanded.chatInputPanel = Wired<ChatInputPanel>(expanded.chatInputPanel);
			Object.DestroyImmediate(expanded.chatInputPanel.chatPanel.gameObject);
			expanded.chatInputPanel.chatPanel = chat;
			expanded.realmChatPanel = ChatArea(expanded.realmChatPanel);
			expanded.allianceChatPanel = ChatArea(expanded.allianceChatPanel);

			MobileMessageRoomPanel room = Wired<MobileMessageRoomPanel>(expanded.messageRoomPanel);
			expanded.messageRoomPanel = room;
			room.conversationPanel = Wired<MobileMessageConversationPanel>(room.conversationPanel);
			room.conversationPanel.otherMessagePrefab.GetComponent<MobileComponentMessageMessageTranslatable>();
			MobileDeleteMessagesPanel delete = Wired<MobileDeleteMessagesPanel>(room.conversationManagePanel.deleteMessagesPanel);
			room.conversationManagePanel.deleteMessagesPanel = delete;
			delete.managePanel = room.conversationManagePanel;
			return prefab;
		}

		private static ChatExpandedTextAreaPanel ChatArea(ChatExpandedTextAreaPanel declared)
		{
			ChatExpandedTextAreaPanel area = Wired<ChatExpandedTextAreaPanel>(declared);
			area.scrollView = area.scrollRect.content.gameObject;
			((RectTransform)area.scrollRect.transform).sizeDelta = new Vector2(700f, 1400f);
			area.chatPlayerPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.Player;
			area.chatOtherPrefab.GetComponent<MobileComponentMessageChatTranslatable>().sourceType = ComponentMessage.SourceType.Other;
			area.chatAdminPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.Admin;
			area.chatSystemPrefab.GetComponent<ComponentMessageChat>().sourceType = ComponentMessage.SourceType.System;
			area.placeholderPrefab = new GameObject("GUI Placeholder", typeof(LayoutElement));
			area.placeholderPrefab.SetActive(false);
			return area;
		}

		/// <summary>
		/// The panel of the type the prefab holds at that place, with its own fields wired (the parts wired
		/// for the declared type go with it).
		/// </summary>
		private static T Wired<T>(Component declared) where T : Component
		{
			GameObject holder = declared.gameObject;
			foreach (FieldInfo field in declared.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = field.GetValue(declared);
				GameObject part = value is Component component && component ? component.gameObject : value as GameObject;
				if (part && part.transform.parent == holder.transform)
				{
					Object.DestroyImmediate(part);
				}
			}
			Object.DestroyImmediate(declared);
			return holder.GetComponent<T>();
		}
	}
}
