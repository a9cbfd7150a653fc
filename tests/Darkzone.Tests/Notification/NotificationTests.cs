using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using Darkzone.Tests.Start;
using GameServerStandIn.Commands;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Notification
{
	/// <summary>
	/// The game started; the screens the start opens a moment after it come up (the tests close them as the player does).
	/// </summary>
	public class NotificationGameFixture : GameStartFixture
	{
		public NotificationGameFixture()
		{
			RunUntil(() => false, 0.5);
		}
	}

	/// <summary>
	/// The notifications the server stand-in sends over the game socket, as the player meets them: the HUD's
	/// notifications button, the panel's category tabs, the cards and the reports they open.
	/// </summary>
	public class NotificationTests : IClassFixture<NotificationGameFixture>
	{
		private readonly NotificationGameFixture game;

		public NotificationTests(NotificationGameFixture game)
		{
			this.game = game;
		}

		private MainHUDPanel Hud { get { return game.Scene.uiController.mainHudPanel; } }

		private NotificationsPanel Panel { get { return Hud.notificationsPanel; } }

		/// <summary>
		/// The server sends the notification; the client has it once the player holds it.
		/// </summary>
		private BelsaNex.ClientUnity.Data.Notification Send(string subtype, JsonData values)
		{
			long id = (long)NotificationCommands.Send(game.Server.State, subtype, values)["id"];
			Assert.True(game.RunUntil(() => game.Player.GetNotifications().Any(n => n.Id == id)));
			return game.Player.GetNotifications().First(n => n.Id == id);
		}

		private static JsonData Values(params object[] keysAndValues)
		{
			JsonData values = new JsonData();
			for (int i = 0; i < keysAndValues.Length; i += 2)
				values[(string)keysAndValues[i]] = new JsonData(keysAndValues[i + 1]);
			return values;
		}

		/// <summary>
		/// Taps the button and lets the frames run that its handlers start.
		/// </summary>
		private void Click(Button button)
		{
			button.onClick.Invoke();
			game.RunUntil(() => false, 0.2);
		}

		/// <summary>
		/// Taps the HUD's notifications button, the screens open now closed first as the player closes them.
		/// </summary>
		private void OpenPanel()
		{
			for (int i = 0; i < 10 && ActivityManager.HasActivity(); i++)
			{
				ActivityManager.Close(false);
				Host.Frame();
			}
			Click(Hud.GetCurrentHUD().notificationsHUDPanel.GetComponent<Button>());
			Assert.True(Panel.isActiveAndEnabled);
		}

		/// <summary>
		/// A combat report's values: the attacker's and the defender's units that fought and died.
		/// </summary>
		private static JsonData Combat(JsonData values, long attackerUid, long defenderUid)
		{
			values["attacker_unit_tier_1_light_infantry_" + attackerUid] = "100";
			values["attacker_dead_tier_1_light_infantry_" + attackerUid] = "10";
			values["defender_unit_tier_1_light_infantry_" + defenderUid] = "20";
			values["defender_dead_tier_1_light_infantry_" + defenderUid] = "5";
			return values;
		}

		/// <summary>
		/// Opens the panel on the tab.
		/// </summary>
		private NotificationTests OpenTab(StandardTab tab)
		{
			OpenPanel();
			Click(tab.GetButton());
			return this;
		}

		/// <summary>
		/// The battle card of the hostile tab whose enemy is the named player.
		/// </summary>
		private ComponentPanelBattleNotification Battle(string enemy)
		{
			OpenTab(Panel.hostileTab);
			return Cards<ComponentPanelBattleNotification>().First(c => c.battleSubHeader.text.Contains(enemy));
		}

		private T[] Cards<T>() where T : Component
		{
			return Panel.scrollView.GetComponentsInChildren<T>();
		}

		[Fact]
		public void ANotificationTheServerSendsShowsInThePanelUnderItsCategory()
		{
			int unread = game.Player.GetNotificationUnreadCount();
			Send("progress", Values("source", "structure_levelup", "subtype", "barracks", "uid", 2002, "level", 4));
			NotificationsHUDPanel hudButton = Hud.GetCurrentHUD().notificationsHUDPanel;
			Assert.Equal((unread + 1).ToString(), hudButton.notificationLabel.text);

			OpenPanel();
			Click(Panel.progressTab.GetButton());
			Assert.Contains(Cards<ComponentPanelBasicIconNotification>(), card => card.info.text == "Barracks is now level 4");

			Click(Panel.hostileTab.GetButton());
			Assert.Empty(Cards<ComponentPanelBasicIconNotification>());

			// A notification of a source the client does not know is dropped.
			int count = game.Player.GetNotifications().Count;
			NotificationCommands.Send(game.Server.State, "progress", Values("source", "no_such_source"));
			game.RunUntil(() => false, 0.5);
			Assert.Equal(count, game.Player.GetNotifications().Count);
		}

		[Fact]
		public void TheBattleScoutAndAttackedReportsOpenFromTheirCards()
		{
			long me = game.Player.UniqueId;
			Unit defenders = game.Player.GetHome().GetUnits().Get("tier_1_light_infantry");
			long defending = defenders.Quantity;
			// 3: AttackPlayerDestroy, 0: AttackScout; outcome 4: VictoryPower (the attacker's view).
			Send("march", Combat(Values("source", "interact_attack_city", "intent", 3, "outcome", 4, "owner_uid", me,
				"owner_name", game.Player.Name, "target_owner_uid", 5005, "target_owner_name", "Rival", "start_x", 50,
				"start_y", 50, "destination_x", 60, "destination_y", 61), me, 5005));
			Send("march", Combat(Values("source", "attacked", "intent", 3, "outcome", 4, "owner_uid", 5005,
				"owner_name", "Raider", "target_owner_uid", me, "start_x", 70, "start_y", 71, "destination_x", 50,
				"destination_y", 50), 5005, me));
			// The attacked city loses the units the report counts dead.
			Assert.Equal(defending - 5, defenders.Quantity);
			Send("march", Values("source", "interact_scout", "intent", 0, "owner_uid", me, "start_x", 50, "start_y", 50,
				"destination_x", 62, "destination_y", 63, "scout_level", 2));

			// A report opens over the panel; the share button shows only to a player in an alliance.
			ComponentPanelBattleNotification attacked = Battle("Raider");
			Assert.False(attacked.shareButton.gameObject.activeSelf);
			Click(attacked.fullBattleReportButton);
			Assert.True(Hud.battleReportPanel.isActiveAndEnabled);
			Assert.Contains("Raider", Hud.battleReportPanel.enemyName.text);

			Click(Battle("Rival").fullBattleReportButton);
			Assert.Contains("Rival", Hud.battleReportPanel.enemyName.text);

			// View Battle plays the combat: the report's 100 attackers come in and lose their 10; skipped, its results show.
			Click(Battle("Rival").viewBattleButton);
			CombatPanel combat = Hud.combatPanel;
			Assert.True(combat.isActiveAndEnabled);
			Assert.True(game.RunUntil(() => combat.attackerScrollArea.GetComponentsInChildren<CombatUnit>().Any(u => u.GetCurrentValue() == 90)));
			Click(combat.skipButton);
			CombatResultsPanel results = Hud.combatResultsPanel;
			Assert.False(combat.gameObject.activeSelf);
			Assert.True(results.isActiveAndEnabled);
			Assert.Equal("VICTORY!", results.mainHeaderText.text);
			// The results open the battle's report; back on them, close leaves them.
			Click(results.viewReportButton);
			Assert.True(Hud.battleReportPanel.isActiveAndEnabled);
			Assert.Contains("Rival", Hud.battleReportPanel.enemyName.text);
			ActivityManager.Back();
			Assert.True(game.RunUntil(() => results.isActiveAndEnabled));
			Click(results.closeButton);
			Assert.False(results.isActiveAndEnabled);
			Assert.True(game.Scene.GetUiCanvas().gameObject.activeSelf);

			OpenTab(Panel.hostileTab);
			Click(Cards<ComponentPanelScoutingNotification>().First(c => c.marchDestination.text == "(62, 63)").button);
			Assert.True(Hud.scoutReportPanel.isActiveAndEnabled);
			Assert.Contains("62,63", Hud.scoutReportPanel.locationHeaderLabel.text);
		}

		[Fact]
		public void AStalemateByPowerNamesTheEnemyInItsResults()
		{
			long me = game.Player.UniqueId;
			// outcome 3: DrawPower
			Send("march", Combat(Values("source", "interact_attack_city", "intent", 3, "outcome", 3, "owner_uid", me,
				"owner_name", game.Player.Name, "target_owner_uid", 5007, "target_owner_name", "Stalwart", "start_x", 50,
				"start_y", 50, "destination_x", 64, "destination_y", 65), me, 5007));

			Click(Battle("Stalwart").viewBattleButton);
			Click(Hud.combatPanel.skipButton);
			CombatResultsPanel results = Hud.combatResultsPanel;
			Assert.True(results.isActiveAndEnabled);
			Assert.True(game.RunUntil(() => results.subHeaderText.text == "The battle with Stalwart was a stalemate.", 5), results.subHeaderText.text);
			Click(results.closeButton);
		}

		[Fact]
		public void AnIncomingHostileMarchWarnsAndItsReportOpens()
		{
			// A march joining the player's rally (14: JoinRally) is no warning (the hostile tab seen first).
			OpenTab(Panel.hostileTab);
			Send("march", Values("source", "incoming_march", "intent", 14, "owner_uid", 5006, "owner_name", "Ally",
				"destination_x", 50, "destination_y", 50, "radar_level", 1));
			Assert.False(Panel.hostileUnreadIndicator.activeSelf);

			Send("march", Values("source", "incoming_march", "intent", 3, "owner_uid", 5005, "owner_name", "Raider",
				"start_x", 70, "start_y", 71, "destination_x", 50, "destination_y", 50, "radar_level", 2,
				"estimate_total_units", 100, "seconds_to_arrival", 300));
			Assert.True(game.RunUntil(() => Panel.hostileUnreadIndicator.activeSelf));
			Assert.Equal(Color.red, Hud.GetCurrentHUD().notificationsHUDPanel.GetComponent<Button>().colors.normalColor);

			// The panel opens on its hostile tab; the warning's card opens the radar report.
			OpenPanel();
			ComponentPanelIncomingMarchNotification card = Cards<ComponentPanelIncomingMarchNotification>().First(c => c.info.text.Contains("Raider"));
			Click(card.button);
			Assert.True(Hud.incomingMarchReportPanel.isActiveAndEnabled);
			Assert.Equal("70,71", Hud.incomingMarchReportPanel.sourceCoordinates.text);
		}

		[Fact]
		public void AnIncomingMarchsReportShowsTheStatsOnlyAtTheRadarLevelThatRevealsThem()
		{
			Send("march", Values("source", "incoming_march", "intent", 3, "owner_uid", 5005, "owner_name", "Stats",
				"start_x", 72, "start_y", 73, "destination_x", 50, "destination_y", 50, "radar_level", 8,
				"total_power", 500, "seconds_to_arrival", 300));
			Send("march", Values("source", "incoming_march", "intent", 3, "owner_uid", 5005, "owner_name", "Estimate",
				"start_x", 74, "start_y", 75, "destination_x", 50, "destination_y", 50, "radar_level", 2,
				"estimate_total_units", 100, "seconds_to_arrival", 300));

			OpenTab(Panel.hostileTab);
			Click(Cards<ComponentPanelIncomingMarchNotification>().First(c => c.info.text.Contains("Stats")).button);
			Assert.True(Hud.incomingMarchReportPanel.statsPanel.gameObject.activeSelf);

			// the same report screen, opened next for a level 2 report, hides the stats that level does not reveal
			OpenTab(Panel.hostileTab);
			Click(Cards<ComponentPanelIncomingMarchNotification>().First(c => c.info.text.Contains("Estimate")).button);
			Assert.Equal("74,75", Hud.incomingMarchReportPanel.sourceCoordinates.text);
			Assert.False(Hud.incomingMarchReportPanel.statsPanel.gameObject.activeSelf);
		}

		[Fact]
		public void ANukedCityLosesHealthAndTheNoticeShowsUnderGeneral()
		{
			City home = game.Player.GetHome();
			home.Health = 1000;
			Send("misc", Values("source", "city_nuked", "city_uid", home.UniqueIdObject.GetUniqueId(), "alliance_uid", 7007,
				"alliance_name", "Rivals", "from_x", 80, "from_y", 81, "target_x", home.X, "target_y", home.Y));
			Assert.Equal(400, home.Health);

			// A demolished notice of a city the player does not have demolishes nothing.
			int cities = game.Player.GetCities().Count;
			Send("misc", Values("source", "city_demolished", "city_uid", 9999, "city_subtype", "outpost", "city_x", 90, "city_y", 91));
			Assert.Equal(cities, game.Player.GetCities().Count);

			OpenTab(Panel.generalTab);
			string[] infos = Cards<ComponentPanelBasicNotification>().Select(c => c.info.text).ToArray();
			Assert.Contains(infos, info => info.Contains("(90, 91)"));
			Assert.Contains(infos, info => info.Contains("(" + home.X + ", " + home.Y + ")"));
		}

		[Fact]
		public void ShowingATabMarksItsNotificationsRead()
		{
			Send("march", Values("source", "attacked", "intent", 3, "outcome", 4, "owner_uid", 5005, "owner_name", "Raider",
				"target_owner_uid", game.Player.UniqueId, "destination_x", 50, "destination_y", 50));
			BelsaNex.ClientUnity.Data.Notification progress = Send("progress", Values("source", "structure_levelup",
				"subtype", "barracks", "uid", 2002, "level", 3));

			OpenTab(Panel.hostileTab);
			Assert.True(game.RunUntil(() => HostileUnreadOnServer() == 0));
			Assert.DoesNotContain(game.Player.GetNotifications(), n => n.GetCategory() == NotificationCategory.Hostile && !n.Read);
			// The other tabs' notifications stay unread until they are shown.
			Assert.False(progress.Read);
			Assert.Equal(game.Player.GetNotificationUnreadCount().ToString(), Hud.GetCurrentHUD().notificationsHUDPanel.notificationLabel.text);
		}

		private int HostileUnreadOnServer()
		{
			lock (game.Server.State.Lock)
			{
				JsonData notifications = NotificationCommands.Notifications(game.Server.State.Player);
				int unread = 0;
				for (int i = 0; i < notifications.Count; i++)
				{
					if (NotificationCommands.Category(notifications[i]) == (int)NotificationCategory.Hostile && !(bool)notifications[i]["read"])
						unread++;
				}
				return unread;
			}
		}

		[Fact]
		public void AGatherRewardToastShowsAndFades()
		{
			// A gather that found nothing shows no toast.
			ToastAreaPanel toastArea = Hud.toastAreaPanel;
			Send("march", Values("source", "interact_gather", "intent", 8, "owner_uid", game.Player.UniqueId, "currency_currency4", 50));
			Assert.Equal(0, toastArea.QueueCount);
			Assert.Null(Object.FindObjectOfType<GatherRewardFoundToastPanel>());

			Send("march", Values("source", "interact_gather", "intent", 8, "owner_uid", game.Player.UniqueId,
				"random_reward_subtype", "random_reward_food", "random_reward_quantity", 1, "currency_currency4", 50));
			GatherRewardFoundToastPanel toast = Object.FindObjectOfType<GatherRewardFoundToastPanel>();
			Assert.NotNull(toast);
			Assert.True(game.RunUntil(() => ToastAreaPanel.CheckState(toast) == ToastAreaPanel.PanelState.Displaying && toast.gameObject.activeSelf));
			Assert.NotEmpty(toast.titleText.text);
			Assert.True(game.RunUntil(() => toast.CanvasGroup.alpha < 1f));
			Assert.True(game.RunUntil(() => !toast.gameObject.activeSelf));
		}

		[Fact]
		public void APushPreferenceSwitchedInTheSettingsIsSaved()
		{
			SettingsPanel settings = Account.AccountTests.OpenSettings();
			game.RunUntil(() => false, 0.2);
			Click(settings.notificationsTab.GetButton());
			PushPreference radarAlert = settings.pushPreferenceContainer.GetComponentsInChildren<PushPreference>()
				.First(p => p.pushPreferenceType == PushPreferenceType.MarchIncomingMarch);

			radarAlert.toggle.isOn = true;
			long saved = 1L << (int)PushPreferenceType.MarchIncomingMarch;
			Assert.True(game.RunUntil(() => ServerDevice()["push_preferences"].ToJson() == saved.ToString()));

			// With push switched off, the rows save nothing.
			settings.pushNotificationToggle.isOn = false;
			Assert.True(game.RunUntil(() => !(bool)ServerDevice()["push_enabled"]));
			radarAlert.toggle.isOn = false;
			game.RunUntil(() => false, 0.5);
			Assert.Equal(saved.ToString(), ServerDevice()["push_preferences"].ToJson());
		}

		private JsonData ServerDevice()
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player["devices"][0];
		}
	}
}
