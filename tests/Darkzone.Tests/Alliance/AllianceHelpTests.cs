using System.Linq;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// Helping the alliance's members from the HUD's help button: one request, then all the others; each
	/// help pays the alliance currency. Nothing is left to help after that.
	/// </summary>
	public class AllianceHelpTests : IClassFixture<IronWolvesMemberStart>
	{
		private readonly IronWolvesMemberStart game;

		public AllianceHelpTests(IronWolvesMemberStart game)
		{
			this.game = game;
		}

		[Fact]
		public void HelpingOneMember_ThenAll_PaysTheAllianceCurrency()
		{
			// A member sees the HUD's help button.
			AllianceHelpPanel help = UIController.GetUIController().mainHudPanel.GetCurrentHUD().allianceHelpPanel;
			Assert.True(help.gameObject.activeInHierarchy);
			help.GetComponents<Button>().Single().onClick.Invoke();
			AllianceAssistsPanel assists = help.allianceAssistsPanelScript;
			Assert.True(game.RunUntil(() => assists.isActiveAndEnabled));
			ComponentAllianceAssistPanel[] requests = assists.GetComponentsInChildren<ComponentAllianceAssistPanel>();
			Assert.Equal(2, requests.Length);
			long currency = AllianceCurrency();

			requests.First(request => request.Assist.Id == 7001).assistButton.onClick.Invoke();
			Assert.Equal(currency + 100, AllianceCurrency());
			Assert.True(game.RunUntil(() => ServerAllianceCurrency() == currency + 100));

			assists.assistAllAllianceMemberButton.onClick.Invoke();
			Assert.Equal(currency + 200, AllianceCurrency());
			Assert.True(game.RunUntil(() => ServerAllianceCurrency() == currency + 200));

			// Nothing is left to help: the button sends nothing and pays nothing.
			assists.assistAllAllianceMemberButton.onClick.Invoke();
			game.RunUntil(() => false, 1);
			Assert.Equal(currency + 200, AllianceCurrency());
			Assert.Equal(currency + 200, ServerAllianceCurrency());
		}

		private long AllianceCurrency()
		{
			return game.Player.CurrencySet.Get(CurrencyType.Alliance).Quantity;
		}

		private long ServerAllianceCurrency()
		{
			lock (game.Server.State.Lock)
				foreach (LitJson.JsonData currency in game.Server.State.Player["currencies"])
			{
				if ((string)currency["subtype"] == "currency8")
					return long.Parse(currency["quantity"].ToString());
			}
			return 0;
		}
	}
}
