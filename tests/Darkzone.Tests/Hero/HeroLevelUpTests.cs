using System.Linq;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Missions;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Hero
{
	/// <summary>
	/// A hero raised to its top level by an experience item, for a player past the new-player tutorials (a
	/// level-up is shown only outside them); a game of its own, as the hero's level decides the skill points
	/// that the other hero tests count.
	/// </summary>
	public class HeroLevelUpTests : HeroScreens, IClassFixture<MissionsGameFixture>
	{
		public HeroLevelUpTests(MissionsGameFixture game) : base(game)
		{
		}

		[Fact]
		public void AnXpItemBoughtInTheHerosWindowRaisesItsLevelAndTheLevelUpShowsOnceTheWindowIsLeft()
		{
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			Click(Hud.heroPanel.mainPanel.addheroXPButton);
			HeroAddXPPanel panel = Hud.heroPanel.heroAddXPPanel;
			ScrollElementShopExpanded row = panel.componentPanelOffset.GetComponentsInChildren<ScrollElementShopExpanded>().Single();
			Assert.Equal("Hero XP 5K", row.itemName.text);
			long xp = game.Player.GetHero().Xp;

			Click(row.buyButton);
			Assert.True(game.RunUntil(() => ServerItems("hero_xp_5k") == 1));
			Click(row.useButton);

			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["xp"]) == xp + 5000));
			Assert.Equal(xp + 5000, game.Player.GetHero().Xp);
			Assert.Equal("30", panel.heroLevel.text);

			// the device's back key, twice: the experience window, then the hero's; the level-up follows
			ActivityManager.Back();
			ActivityManager.Back();
			HeroLevelUpPanel levelUp = Hud.heroLevelUpPanel;
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == levelUp));
			Assert.Equal("31", levelUp.heroSkillPointsValue.text);
			Click(levelUp.continueButton.GetComponent<Button>());
			Assert.Same(Hud.heroPanel.heroSkillPanel, GameStart.ShownPanel());
		}
	}
}
