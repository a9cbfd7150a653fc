using System.Linq;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using UnityEngine.StandIn;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The alliance hub (AlliancePanel, which the game scene holds beside the alliance windows): its caches
	/// button lists the player's caches, one collected, then the rest claimed, each showing its rewards; its
	/// store button buys for the alliance currency.
	/// </summary>
	public class AllianceHubTests : IClassFixture<IronWolvesMemberStart>
	{
		private readonly IronWolvesMemberStart game;
		private readonly AlliancePanel hub;

		public AllianceHubTests(IronWolvesMemberStart game)
		{
			this.game = game;
			hub = UnityEngine.Object.FindObjectOfType<AlliancePanel>();
		}

		[Fact]
		public void CollectingACache_ThenClaimingTheRest_ShowsTheirRewards()
		{
			hub.cacheButton.onClick.Invoke();
			AllianceCachesPanel caches = hub.allianceCachesPanel;
			Assert.True(game.RunUntil(() => caches.isActiveAndEnabled));
			AllianceCacheRewardsPanel rewards = caches.cacheRewardsPanel;

			AllianceCachePanel[] rows = caches.GetComponentsInChildren<AllianceCachePanel>();
			// The fixture's player starts with two caches; collecting the first leaves one on the
			// client at once, and the server's count is read only after the rewards panel has
			// shown.
			Assert.Equal(2, rows.Length);
			rows[0].collectButton.onClick.Invoke();
			Assert.Single(game.Player.GetCaches());
			Assert.True(game.RunUntil(() => rewards.isActiveAndEnabled && rewards.mainPanel.activeSelf));
			Assert.NotEmpty(rewards.GetComponentsInChildren<RewardItemPanel>());
			Assert.Equal(1, ServerCaches());
			rewards.okayButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => !rewards.isActiveAndEnabled));

			caches.claimAllButton.onClick.Invoke();
			Assert.Empty(game.Player.GetCaches());
			Assert.True(game.RunUntil(() => rewards.isActiveAndEnabled && rewards.mainPanel.activeSelf));
			Assert.NotEmpty(rewards.GetComponentsInChildren<RewardItemPanel>());
			Assert.Equal(0, ServerCaches());

			// With no cache left, claim all sends nothing.
			rewards.okayButton.onClick.Invoke();
			caches.claimAllButton.onClick.Invoke();
			// With no caches left the rewards panel stays closed; this is checked at once, without
			// waiting.
			Assert.False(rewards.isActiveAndEnabled);
		}

		[Fact]
		public void TheStore_SellsForTheAllianceCurrency_WhileItLasts()
		{
			hub.storeButton.onClick.Invoke();
			AllianceStoreCategoryPanel categories = hub.allianceStorePanel;
			Assert.True(game.RunUntil(() => categories.isActiveAndEnabled));
			Host.Frame();
			categories.speedUpsButton.onClick.Invoke();
			AllianceStorePanel store = categories.allianceStorePanel;
			Assert.True(game.RunUntil(() => store.isActiveAndEnabled));
			// Single fails the test unless the speed-ups list shows exactly one boost_3m row.
			ScrollElementShopExpanded row = store.scrollView.GetComponentsInChildren<ScrollElementShopExpanded>().Single(r => r.GetItem().Subtype == "boost_3m");
			int boosts = game.Player.Inventory.Quantity("boost_3m");

			// 30 alliance currency buys three at 10; the fourth is refused.
			for (int i = 0; i < 4; i++)
				row.buyButton.onClick.Invoke();
			Assert.Equal(boosts + 3, game.Player.Inventory.Quantity("boost_3m"));
			Assert.Equal(0, game.Player.CurrencySet.Get(CurrencyType.Alliance).Quantity);
			// The client's counts change at once; the server's are only waited for here, within
			// RunUntil.
			Assert.True(game.RunUntil(() => ServerQuantity("items", "boost_3m") == boosts + 3));
			Assert.Equal(0, ServerQuantity("currencies", "currency8"));
		}

		private int ServerCaches()
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["caches"].Count;
		}

		/// <summary>
		/// Returns the quantity of the first entry of that subtype in the named list, or 0 when
		/// there is none, so a missing entry and an empty one read alike.
		/// </summary>
		private long ServerQuantity(string list, string subtype)
		{
			lock (game.Server.State.Lock)
			{
				foreach (LitJson.JsonData entry in game.Server.State.Player[list])
				{
					if ((string)entry["subtype"] == subtype)
						return long.Parse(entry["quantity"].ToString());
				}
			}
			return 0;
		}
	}
}
