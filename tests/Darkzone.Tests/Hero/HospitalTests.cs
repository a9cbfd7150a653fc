/*
 * Drives the store and hero screens for the hospital player, who holds 40 premium currency. It
 * checks that a purchase and a premium revive the player cannot pay for change nothing, and that
 * the alliance-currency revive then succeeds and brings the hero back. Each check reads both the
 * client's player and the server's state.
 */
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Hero
{
	/// <summary>
	/// A player short of premium currency, whose hero lies in the hospital.
	/// </summary>
	public class HospitalTests : HeroScreens, IClassFixture<HospitalGameFixture>
	{
		public HospitalTests(HospitalGameFixture game) : base(game)
		{
		}

		[Fact]
		public void AnItemThePlayerCantPayForIsRefusedBeforeItIsSent()
		{
			ScrollElementShopExpanded row = OpenStore(items => items.warButton, "Antiscout 1D");
			int held = game.Player.Inventory.Quantity("antiscout_1d");

			Click(row.buyButton);
			// No reply is awaited, so half a second is allowed to pass before checking that
			// neither side changed.
			game.RunUntil(() => false, 0.5);

			Assert.Equal(held, game.Player.Inventory.Quantity("antiscout_1d"));
			Assert.Equal(40, Premium);
			Assert.Equal(held, ServerItems("antiscout_1d"));
			Assert.Equal(40, ServerCurrency("currency1"));
		}

		[Fact]
		public void AHeroInTheHospitalIsRevivedWithAllianceCurrencyWhenThePremiumFallsShort()
		{
			MeltaTro.Data.Hero hero = game.Player.GetHero();
			Assert.Equal(HeroLocationType.Hospital, game.Player.GetHeroLocation());
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			Click(Hud.heroPanel.mainPanel.hospitalContainer.revivalTimeBoostButton);
			HeroRevivePanel panel = Hud.heroPanel.heroRevivePanel;

			// With 40 premium against a 260 cost, the premium revive leaves the hero captured or
			// dead and the balance at 40.
			Click(panel.instantReviveShardButton);
			Assert.True(hero.IsCapturedOrDead());
			Assert.Equal(40, Premium);

			Click(panel.instantReviveAllianceCreditButton);

			// A return time of 0 on the server marks the hero revived. The client then places it
			// in its primary structure with 6500 alliance currency spent.
			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["return_ts"]) == 0));
			Assert.False(hero.IsCapturedOrDead());
			Assert.Equal(HeroLocationType.PrimaryHeroStructure, game.Player.GetHeroLocation());
			Assert.Equal(10000 - 6500, game.Player.CurrencySet.Quantity(CurrencyType.Alliance));
			Assert.Equal(10000 - 6500, ServerCurrency("currency8"));
			Assert.Equal(40, ServerCurrency("currency1"));
		}
	}
}
