using System.Linq;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.ChatSystem;
using Xunit;

namespace Darkzone.Tests.Chat
{
	/// <summary>
	/// A start whose player is a member of Iron Wolves (realm.json's alliance 501, whose channel holds a chat).
	/// </summary>
	public class AllianceMemberGameFixture : GameStartFixture
	{
		public const long IronWolves = 501;

		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				JsonData player = server.State.Player;
				// First throws if realm.json holds no alliance 501; its whole object is set as the
				// player's "_alliance".
				player["_alliance"] = server.State.ReadJson("realm.json")["alliances"].Cast<JsonData>().First(a => (int)a["uid"] == IronWolves);
				player["alliance"] = IronWolves;
				JsonData rank = new JsonData();
				rank["subtype"] = "member";
				player["alliance_rank"] = rank;
			}
		}
	}

	public class AllianceChatTests : IClassFixture<AllianceMemberGameFixture>
	{
		private readonly AllianceMemberGameFixture game;

		public AllianceChatTests(AllianceMemberGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void AnAllianceMemberStartsInTheAllianceRoomWithItsChatPolled()
		{
			ChatPanel chat = ChatTests.HudChat;
			ChatManager manager = game.Session.chatManager;
			Assert.True(game.RunUntil(() => manager.AllianceChannel != null && manager.AllianceChannel.IsPolled));
			Assert.Equal(ChatRoomType.Alliance, manager.ActiveRoom);
			Assert.Equal(AllianceMemberGameFixture.IronWolves, manager.AllianceChannel.UniqueId);
			Assert.Equal(new[] { "Wolves, hold the bridge" }, manager.AllianceChannel.chat.Select(c => c.Content));

			chat.chatPanelCollapsed.expandButton.onClick.Invoke();
			// A tenth of a second of frames lets the expanded chat show its alliance panel and
			// rows.
			game.RunUntil(() => false, 0.1);
			Assert.True(chat.chatPanelExpanded.allianceChatPanel.gameObject.activeSelf);
			Assert.Equal(new[] { "Wolves, hold the bridge" }, ChatTests.Rows(chat.chatPanelExpanded.allianceChatPanel));
		}
	}
}
