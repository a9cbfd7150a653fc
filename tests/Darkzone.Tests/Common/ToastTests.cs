using Darkzone.Tests.Start;
using GameServerStandIn.Commands;
using LitJson;
using UnityEngine;
using Xunit;

namespace Darkzone.Tests.Common
{
	/// <summary>
	/// The HUD's toast area as the game fills it: rewards the server reports, shown one after another.
	/// </summary>
	public class ToastTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public ToastTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void RewardToastsQueueAndShowOneAfterAnother()
		{
			ToastAreaPanel area = UIController.GetUIController().mainHudPanel.toastAreaPanel;
			JsonData values = new JsonData();
			values["source"] = "interact_gather";
			values["intent"] = 8;
			values["owner_uid"] = game.Player.UniqueId;
			values["random_reward_subtype"] = "random_reward_food";
			values["random_reward_quantity"] = 3;
			values["currency_currency4"] = 50;
			NotificationCommands.Send(game.Server.State, "march", values);

			// Three rewards found: the first shows, the other two wait behind it.
			GatherRewardFoundToastPanel toast = null;
			Assert.True(game.RunUntil(() => (toast = Object.FindObjectOfType<GatherRewardFoundToastPanel>()) != null && area.QueueCount == 2));
			Assert.Equal(ToastAreaPanel.PanelState.Displaying, ToastAreaPanel.CheckState(toast));

			Assert.True(game.RunUntil(() => area.QueueCount == 1));
			Assert.True(toast.gameObject.activeSelf);
			Assert.True(game.RunUntil(() => area.QueueCount == 0));
			Assert.True(game.RunUntil(() => !toast.gameObject.activeSelf));
		}
	}
}
