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
