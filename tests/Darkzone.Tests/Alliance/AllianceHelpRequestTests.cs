using System.Linq;
using Darkzone.Tests.CityArea;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// Asking the alliance for help on a timer: the medical bay's healing, from its help button, once.
	/// </summary>
	public class AllianceHelpRequestTests : IClassFixture<IronWolvesCityStart>
	{
		private readonly IronWolvesCityStart game;

		public AllianceHelpRequestTests(IronWolvesCityStart game)
		{
			this.game = game;
		}

		[Fact]
		public void AskingForHelp_OnTheMedicalBaysHealing_Once()
		{
			MedicalBayPanel medicalBay = UIController.GetUIController().mainHudPanel.medicalBayPanel;
			game.Tap(SlotType.Interior, 1);
			game.Click(SlotButtonType.Heal, medicalBay);
			medicalBay.queueAllButton.onClick.Invoke();
			medicalBay.healButton.onClick.Invoke();
			Assert.True(medicalBay.requestHelpButton.interactable);

			medicalBay.requestHelpButton.onClick.Invoke();
			Assert.False(medicalBay.requestHelpButton.interactable);
			Assert.True(game.RunUntil(() => Requests().Count() == 1));
			Assert.Equal("hospital", (string)Requests().Single()["target_subtype"]);
			Assert.Equal(5, (int)Requests().Single()["limit"]);
			Assert.True(game.RunUntil(() => game.Player.NetworkAlliance.helpRequests.Any(request => request.Player == game.Player.UniqueId)));

			// Asked once: the timer asks no more.
			medicalBay.requestHelpButton.onClick.Invoke();
			game.RunUntil(() => false, 1);
			Assert.Single(Requests());
		}

		private JsonData[] Requests()
		{
			lock (game.Server.State.Lock)
			{
				string answer = game.Server.Commands.Execute(game.Server.State, 0, "/alliance/lookup", new GameServerStandIn.FormParams("lookup_uid=501"));
				return JsonMapper.ToObject(answer)["data"]["result"]["help_requests"].OfType<JsonData>().Where(request => (int)request["player"] == 1001).ToArray();
			}
		}
	}

	/// <summary>
	/// Asking the alliance for help on a structure's upgrade, from its plot's help button: the request is the
	/// realm's kind (its structure, level, helpers and end), and the player's own requests list it.
	/// </summary>
	public class StructureHelpRequestTests : IClassFixture<SilentOrderCityStart>
	{
		private readonly SilentOrderCityStart game;

		public StructureHelpRequestTests(SilentOrderCityStart game)
		{
			this.game = game;
		}

		[Fact]
		public void AskingForHelp_OnTheSheltersUpgrade_IsListedInMyRequests()
		{
			// the headquarters' level 2 at once (the shelter's needs it), then the shelter's over time
			UIController ui = UIController.GetUIController();
			game.Tap(SlotType.Headquarters, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			ui.baseConfirmPanel.confirmInstantButton.onClick.Invoke();
			game.Tap(SlotType.Shelter, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Home.GetStructureBySlot("slot12", 0).IsUpgrading()));

			game.Tap(SlotType.Shelter, 0);
			game.Click(SlotButtonType.RequestHelp);
			JsonData request = null;
			Assert.True(game.RunUntil(() => (request = Requests(503).SingleOrDefault()) != null));
			Assert.Equal("shelter", (string)request["target_subtype"]);
			Assert.Equal(1, (int)request["level"]);
			Assert.Equal(5, (int)request["limit"]);
			Assert.True((long)request["expire_ts"] > 0);

			// the alliance's window shows the alliance as the server has it, its requests with it; the HUD's help
			// button, with no one else's request to help, opens the player's own
			AllianceHud.AllianceButton().onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Session.GetAllianceSystemCache().GetContainer(503).GetCachedAllianceWithoutLookup() != null));
			game.CloseScreens();
			AllianceHelpPanel help = ui.mainHudPanel.GetCurrentHUD().allianceHelpPanel;
			help.GetComponents<UnityEngine.UI.Button>().Single().onClick.Invoke();
			AllianceMyAssistsRequestPanel mine = help.myAllianceAssistsRequestsPanelScript;
			Assert.True(game.RunUntil(() => mine.isActiveAndEnabled));
			ComponentMyAssistsRequestPanel row = mine.assistAllianceScrollView.GetComponentsInChildren<ComponentMyAssistsRequestPanel>().Single();
			Assert.Equal("0/5", row.assistNumber.text);
		}

		private JsonData[] Requests(long alliance)
		{
			lock (game.Server.State.Lock)
			{
				string answer = game.Server.Commands.Execute(game.Server.State, 0, "/alliance/lookup", new GameServerStandIn.FormParams("lookup_uid=" + alliance));
				JsonData result = JsonMapper.ToObject(answer)["data"]["result"];
				return result.ContainsKey("help_requests") ? result["help_requests"].OfType<JsonData>().ToArray() : new JsonData[0];
			}
		}
	}

	/// <summary>
	/// A member of Silent Order (no help requests of others) in the city's screens.
	/// </summary>
	public class SilentOrderCityStart : CityGameFixture
	{
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			AllianceMemberStart.Join(server, 503, "member");
		}
	}

	/// <summary>
	/// A member of Iron Wolves in the city's screens, whose medical bay's healing the server lets the
	/// alliance help.
	/// </summary>
	public class IronWolvesCityStart : CityGameFixture
	{
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			AllianceMemberStart.Join(server, 501, "member");
			lock (server.State.Lock)
			{
				foreach (JsonData queue in server.State.Player["cities"][0]["production_queues"])
				{
					if ((string)queue["subtype"] == "hospital")
						queue["help_request_allowed"] = true;
				}
			}
		}
	}
}
