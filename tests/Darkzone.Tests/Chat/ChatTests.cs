using System.Linq;
using Darkzone.Tests.Start;
using LitJson;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using UI.Windows.Chat_Conversation;
using UI.Windows.Chat_Message;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Chat
{
	/// <summary>
	/// The chat jobs, from the HUD's chat as the player taps it, against the server stand-in's chat state.
	/// </summary>
	public class ChatTests : IClassFixture<GameStartFixture>
	{
		private const long Raider = 1002;
		private const long Nomad = 1003;

		private readonly GameStartFixture game;
		private readonly ChatPanel chat;

		public ChatTests(GameStartFixture game)
		{
			this.game = game;
			// The HUD's chat belongs to the scene, so it is read once for the test.
			chat = HudChat;
			Assert.True(game.RunUntil(() => Manager.RealmChannel != null && Manager.RealmChannel.IsPolled));
		}

		/// <summary>
		/// The HUD's chat, as the game scene holds it.
		/// </summary>
		internal static ChatPanel HudChat { get { return UIController.GetUIController().mainHudPanel.GetCurrentHUD().chatPanel; } }

		private ChatManager Manager { get { return game.Session.chatManager; } }

		private ChatPanelExpanded Expanded { get { return chat.chatPanelExpanded; } }

		/// <summary>
		/// A copy of the server's player state under the key (written out anew: LitJson's ToJson() keeps an
		/// object's first text after its children change).
		/// </summary>
		private JsonData ServerPlayer(string key)
		{
			// The key is written out under the lock and parsed again outside it: the caller gets
			// its own object to read while the server's goes on changing.
			JsonWriter writer = new JsonWriter();
			lock (game.Server.State.Lock)
			{
				game.Server.State.Player[key].ToJson(writer);
			}
			return JsonMapper.ToObject(writer.ToString());
		}

		internal static string[] Rows(ChatExpandedTextAreaPanel area)
		{
			// Rows come in their hierarchy order, only their content text.
			return area.scrollRect.content.GetComponentsInChildren<ComponentMessageChat>().Select(row => row.contentText.text).ToArray();
		}

		private ComponentMessageChat Row(ChatExpandedTextAreaPanel area, long sender)
		{
			// First throws if no row of the sender is showing.
			return area.scrollRect.content.GetComponentsInChildren<ComponentMessageChat>().First(row => row.Message.Sender == sender);
		}

		private void OpenRoom(Button roomButton, ChatRoomType room)
		{
			// Expand is pressed only when the chat is collapsed.
			if (!Expanded.gameObject.activeSelf)
			{
				chat.chatPanelCollapsed.expandButton.onClick.Invoke();
			}
			roomButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => Manager.ActiveRoom == room));
			Frames();
		}

		/// <summary>
		/// The frames that start what was just shown (Start adds the buttons' listeners).
		/// </summary>
		private void Frames()
		{
			game.RunUntil(() => false, 0.1);
		}

		private JsonData ServerConversation(long target)
		{
			JsonData conversations = ServerPlayer("conversations");
			// Targets are compared as int; a missing conversation, as after a delete, gives null.
			for (int i = 0; i < conversations.Count; i++)
			{
				if ((int)conversations[i]["target"] == target)
				{
					return conversations[i];
				}
			}
			return null;
		}

		private PlayerProfileCompact OpenProfile(long sender, string name)
		{
			// The profile is always reached from the realm room, where the sender's chat row has a
			// profile button.
			OpenRoom(Expanded.realmButton, ChatRoomType.Realm);
			Row(Expanded.realmChatPanel, sender).profileButton.onClick.Invoke();
			PlayerProfileCompact profile = UIController.GetUIController().playerProfileCompact;
			Assert.True(game.RunUntil(() => profile.gameObject.activeInHierarchy && profile.playerNameHeaderText.text == name));
			return profile;
		}

		[Fact]
		public void TheRealmChatIsPolledAndShown()
		{
			Assert.Equal(new[] { "Guten Tag, Nachbarn!", "Anyone trading steel?" }, Manager.RealmChannel.chat.Take(2).Select(c => c.Content));
			OpenRoom(Expanded.realmButton, ChatRoomType.Realm);
			Assert.True(Expanded.realmChatPanel.gameObject.activeSelf);
			Assert.Equal(new[] { "Guten Tag, Nachbarn!", "Anyone trading steel?" }, Rows(Expanded.realmChatPanel).Take(2));
			Expanded.collapseButton.onClick.Invoke();
			// Once collapsed, the chat shows the last chat of the realm.
			Assert.Contains(Manager.RealmChannel.chat.Last().Content, chat.chatPanelCollapsed.lastChatMessage.text.text);

			// A realm poll without a realm is refused.
			Assert.False(new ChatPollTask(0, 25, 0).Execute());
		}

		[Fact]
		public void AChatIsSentToTheRealmAndAnEmptyOneIsNot()
		{
			OpenRoom(Expanded.realmButton, ChatRoomType.Realm);
			ChatInputPanel input = Expanded.chatInputPanel;
			// The count before both sends: one more at the end shows the empty send added nothing.
			int chats = Manager.RealmChannel.chat.Count;

			input.chatInputField.text = "";
			input.sendButton.GetButton().onClick.Invoke();
			input.chatInputField.text = "Steel for food, anyone?";
			input.sendButton.GetButton().onClick.Invoke();

			Assert.True(game.RunUntil(() => Rows(Expanded.realmChatPanel).Contains("Steel for food, anyone?")));
			// A send clears the input field.
			Assert.Equal(string.Empty, input.chatInputField.text);
			Assert.Equal("Steel for food, anyone?", Manager.RealmChannel.chat.Last().Content);
			Assert.Equal(chats + 1, Manager.RealmChannel.chat.Count);
		}

		[Fact]
		public void AChatIsTranslatedOnRequest()
		{
			OpenRoom(Expanded.realmButton, ChatRoomType.Realm);
			// Raider's row is cast to the translatable row type, and its translate panel shows.
			ComponentMessageChatTranslatable row = (ComponentMessageChatTranslatable)Row(Expanded.realmChatPanel, Raider);
			Assert.True(row.translatePanel.activeSelf);

			row.translateButton.onClick.Invoke();
			// The chat is closed before the answer comes and opened again: the row's button works again.
			Expanded.collapseButton.onClick.Invoke();

			// The answer is checked in the channel's model, not on the row.
			Assert.True(game.RunUntil(() => Manager.RealmChannel.chat.First(c => c.Sender == Raider).Translations.Count == 1));
			Translation translation = Manager.RealmChannel.chat.First(c => c.Sender == Raider).Translations[0];
			Assert.Equal("en-US", translation.Language);
			Assert.Equal("Guten Tag, Nachbarn!", translation.Content);
			OpenRoom(Expanded.realmButton, ChatRoomType.Realm);
			// The row found before the collapse is checked again; its button is interactable once
			// the answer has come.
			Assert.True(game.RunUntil(() => row.translateButton.interactable));
			// A translation into a language the game doesn't speak is refused.
			Assert.False(new ChatTranslateTask(ChatRoomType.Realm, Manager.RealmChannel.UniqueId, 1, "xx-XX").Execute());
		}


		[Fact]
		public void AConversationIsAnsweredStartedAndDeleted()
		{
			OpenRoom(Expanded.messageButton, ChatRoomType.Message);
			MobileMessageRoomPanel room = (MobileMessageRoomPanel)Expanded.messageRoomPanel;
			ComponentPanelConversation raider = room.conversationListPanel.contentTransform.GetComponentsInChildren<ComponentPanelConversation>()
				.Single(row => row.Conversation.Target == Raider);
			Assert.Equal("Raider", raider.nameText.text);
			Assert.Equal("1", raider.unreadCountText.text);

			raider.selectButton.onClick.Invoke();
			Frames();
			MobileMessageConversationPanel conversation = (MobileMessageConversationPanel)room.conversationPanel;
			Assert.Equal(ConversationPanelState.Conversation, room.PanelState);
			Assert.Equal(new[] { "Hello neighbour" }, conversation.contentTransform.GetComponentsInChildren<ComponentMessageMessage>().Select(m => m.contentText.text));
			// Opening the conversation marks its message read on the server.
			Assert.True(game.RunUntil(() => (bool)ServerConversation(Raider)["messages"][0]["read"]));

			// The empty send comes first; the server then lists only two messages, so it sent
			// nothing.
			conversation.messageInputField.text = "";
			conversation.sendButton.GetButton().onClick.Invoke();
			conversation.messageInputField.text = "Hello Raider";
			conversation.sendButton.GetButton().onClick.Invoke();
			Assert.True(game.RunUntil(() => conversation.contentTransform.GetComponentsInChildren<ComponentMessageMessage>().Any(m => m.contentText.text == "Hello Raider")));
			Assert.Equal(new[] { "Hello neighbour", "Hello Raider" }, ServerConversation(Raider)["messages"].Cast<JsonData>().Select(m => (string)m["content"]));

			// A conversation begun from a chat's sender: its first message makes it on the server.
			OpenProfile(Nomad, "Nomad").neutralCanInviteSendMessageButton.GetButton().onClick.Invoke();
			// The profile's message button switches the chat to the message room, in its
			// conversation state.
			Assert.True(game.RunUntil(() => room.PanelState == ConversationPanelState.Conversation && Manager.ActiveRoom == ChatRoomType.Message));
			Frames();
			conversation.messageInputField.text = "Steel for food?";
			conversation.sendButton.GetButton().onClick.Invoke();
			// The server holds the conversation with Nomad only after its first message.
			Assert.True(game.RunUntil(() => ServerConversation(Nomad) != null));
			Assert.True(game.RunUntil(() => conversation.contentTransform.GetComponentsInChildren<ComponentMessageMessage>().Any(m => m.contentText.text == "Steel for food?")));
			// Two conversations now: Raider's and Nomad's.
			Assert.Equal(2, game.Player.conversations.Count);

			// Managing the conversations: Raider's is chosen and deleted once the box is ticked.
			room.backButton.onClick.Invoke();
			room.manageButton.onClick.Invoke();
			Frames();
			MessageConversationManagePanel manage = room.conversationManagePanel;
			Assert.True(manage.gameObject.activeInHierarchy);
			// The row's Toggle is ticked directly, as a tap would.
			manage.contentTransform.GetComponentsInChildren<ComponentPanelConversation>().Single(row => row.Conversation.Target == Raider).GetComponent<Toggle>().isOn = true;
			manage.deleteButton.onClick.Invoke();
			MobileDeleteMessagesPanel delete = (MobileDeleteMessagesPanel)manage.deleteMessagesPanel;
			Frames();
			delete.deleteButton.onClick.Invoke();
			// Without the box ticked, delete sends nothing: Raider's conversation is still on the
			// server.
			Assert.NotNull(ServerConversation(Raider));
			delete.checkboxButton.onClick.Invoke();
			delete.deleteButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => ServerConversation(Raider) == null));
			Assert.Equal(new[] { Nomad }, game.Player.conversations.Select(c => c.Target));
		}

		[Fact]
		public void APlayerIsBlockedAndUnblockedFromTheBlockedList()
		{
			PlayerProfileCompact profile = OpenProfile(Nomad, "Nomad");
			profile.blockButton.GetButton().onClick.Invoke();
			MeltaTro.UI.NotificationBox box = null;
			// The block's confirmation box is found as the activity's current panel.
			Assert.True(game.RunUntil(() => (box = BelsaNex.ClientUnity.Activity.ActivityManager.GetActivityManager().GetActivity().GetCurrentPanel() as MeltaTro.UI.NotificationBox) != null));
			// The box's first button confirms the block.
			box.buttonPanel.GetComponentsInChildren<Button>()[0].onClick.Invoke();
			Assert.True(game.RunUntil(() => ServerPlayer("blocked_players").Count == 1));
			// The server's target is read as int and compared with Nomad's uid.
			Assert.Equal(Nomad, (int)ServerPlayer("blocked_players")[0]["target"]);
			Assert.True(Player.IsTargetBlocked(game.Player, Nomad));

			// Blocking again only says so.
			profile.blockButton.GetButton().onClick.Invoke();
			// A second press shows the already-blocked notice instead of a request.
			Assert.True(profile.alreadyBlockedLitePanel.gameObject.activeSelf);

			// The list, from the settings' account tab.
			MainHUDPanel hud = UIController.GetUIController().mainHudPanel;
			hud.GetCurrentHUD().settingsHUDPanel.GetComponent<Button>().onClick.Invoke();
			Frames();
			// The account tab's "Blocked Players" button is found by its object's name.
			hud.settingsPanel.accountPanel.transform.Find("Blocked Players").GetComponent<Button>().onClick.Invoke();
			BlockedListPanel blocked = hud.blockedListPanel;
			ScrollComponentBlockedPlayer row = blocked.scrollView.GetComponentsInChildren<ScrollComponentBlockedPlayer>().Single();
			Assert.Equal("Nomad", row.playerName.text);
			// Frames run before the row's remove button is pressed, so it has its listener.
			Frames();
			row.removeButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => ServerPlayer("blocked_players").Count == 0));
			// The client's own list is emptied as well as the server's.
			Assert.Empty(game.Player.blockedPlayers);
		}
	}
}
