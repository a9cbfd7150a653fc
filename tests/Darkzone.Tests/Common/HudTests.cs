using System.Linq;
using Darkzone.Tests.CityArea;
using BelsaNex.ClientFramework.Time;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Common
{
	/// <summary>
	/// The city's game (a player past the tutorials, the plots and the plot panel's buttons), the screens the
	/// start opens a moment after it closed.
	/// </summary>
	public class HudGameFixture : CityGameFixture
	{
		public HudGameFixture()
		{
			RunUntil(() => false, 0.5);
			CloseScreens();
			Host.Frame();
		}

		public MainHUDPanel Hud { get { return Scene.uiController.mainHudPanel; } }

		public TimerPanel Timers { get { return Hud.GetCurrentHUD().timerPanel.GetComponent<TimerPanel>(); } }

		/// <summary>
		/// The city's player, with the food of a new install (the headquarters' and barracks' upgrades need it).
		/// </summary>
		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				foreach (JsonData currency in server.State.Player["currencies"])
				{
					if ((string)currency["subtype"] == "currency4")
					{
						currency["quantity"] = 2000;
					}
				}
			}
		}
	}

	/// <summary>
	/// The HUD as the player uses it: the info panels its plot panel's screens open (made by the panel factory)
	/// and its chat making way for the screens it opens.
	/// </summary>
	public class HudTests : IClassFixture<HudGameFixture>
	{
		private readonly HudGameFixture game;

		public HudTests(HudGameFixture game)
		{
			this.game = game;
		}

		private static BaseConfirmPanel Confirm { get { return UIController.GetUIController().baseConfirmPanel; } }

		/// <summary>
		/// Taps the plot, its upgrade button, then the upgrade screen's info button: the info panel shown.
		/// </summary>
		private ExtendedInfoPanelStructure OpenInfo(SlotType plot)
		{
			game.Tap(plot, 0);
			game.Click(SlotButtonType.Upgrade, Confirm);
			Confirm.extendedInfoButton.onClick.Invoke();
			Host.Frame();
			return (ExtendedInfoPanelStructure)GameStart.ShownPanel();
		}

		[Fact]
		public void TheInfoPanelsComeFromThePanelFactoryOneForEachKind()
		{
			ExtendedInfoPanelStructure first = OpenInfo(SlotType.Headquarters);
			Structure headquarters = game.Home.GetStructureBySlot("slot1", 0);
			Assert.Same(headquarters, first.structure);
			ExtendedInfoPanelStructure lab = OpenInfo(SlotType.Interior);
			Assert.NotSame(first, lab);
			Assert.Equal(StructureType.ResearchLab, lab.structure.StructureType);

			ExtendedInfoPanelStructure again = OpenInfo(SlotType.Headquarters);
			Assert.Same(first, again);
			Assert.Same(headquarters, again.structure);
			Assert.True(again.isActiveAndEnabled);
		}

		/// <summary>
		/// The city camera zoomed out past its limit, as a pinch leaves it, springs back to the limit (the
		/// zoom steps through the scene's particle controller).
		/// </summary>
		[Fact]
		public void TheCityCameraZoomedPastItsLimitSpringsBack()
		{
			Camera city = game.Hud.hudStateManager.cityCamera;
			CameraController controller = city.GetComponent<CameraController>();
			city.orthographicSize = controller.maxZoom + 20f;
			Assert.True(game.RunUntil(() => Mathf.Abs(city.orthographicSize - controller.maxZoom) <= 0.5f, 5));
		}

		[Fact]
		public void TheHudsChatMakesWayForTheScreensItOpensAndForASelectedPlot()
		{
			GameObject chat = game.Hud.GetCurrentHUD().chatPanel.chatPanelCollapsed.gameObject;
			game.CloseScreens();
			CitySelectionController.GetSelectionController().selection.Deselect();
			game.Hud.GetCurrentHUD().notificationsHUDPanel.GetComponent<Button>().onClick.Invoke();
			Host.Frame();
			Assert.False(chat.activeSelf);
			game.CloseScreens();
			Assert.True(chat.activeSelf);

			// A screen of a selected plot closed: the plot is still selected, the chat stays away.
			game.Tap(SlotType.Headquarters, 0);
			Assert.False(chat.activeSelf);
			game.Click(SlotButtonType.Upgrade, Confirm);
			game.CloseScreens();
			Assert.False(chat.activeSelf);
			CitySelectionController.GetSelectionController().selection.Deselect();
			Host.Frame();
			Assert.True(chat.activeSelf);
		}
	}

	/// <summary>
	/// The HUD's timer strip: a timer of a job the player starts counts down on the engine's clock, its free
	/// finish button in the job's last minute.
	/// </summary>
	public class TimerTests : IClassFixture<HudGameFixture>
	{
		private readonly HudGameFixture game;

		public TimerTests(HudGameFixture game)
		{
			this.game = game;
		}

		private static BaseConfirmPanel Confirm { get { return UIController.GetUIController().baseConfirmPanel; } }

		/// <summary>
		/// Upgrades the plot's structure over time from its upgrade screen; the HUD's timer panel of it.
		/// </summary>
		private TimerComponentPanel Upgrade(SlotType plot, Structure structure)
		{
			game.Tap(plot, 0);
			game.Click(SlotButtonType.Upgrade, Confirm);
			Confirm.confirmButton.onClick.Invoke();
			game.CloseScreens();
			Assert.True(structure.IsUpgrading(), StructureUtils.ValidateUpgrade(game.Home, structure, false, false).ToString());
			ITimer upgrade = structure.GetUpgradeTimer();
			Assert.True(game.RunUntil(() => Panel(upgrade) != null));
			return Panel(upgrade);
		}

		[Fact]
		public void AnUpgradesTimerCountsDownOnTheHudAndFinishesFreeInItsLastMinute()
		{
			Structure headquarters = game.Home.GetStructureBySlot("slot1", 0);
			TimerComponentPanel timer = Upgrade(SlotType.Headquarters, headquarters);
			ITimer upgrade = timer.Timer;
			Assert.Equal(60, headquarters.GetUpgradeDuration());
			string shown = timer.timerText.text;
			float progress = timer.progressBar.value;
			Assert.True(game.RunUntil(() => timer.timerText.text != shown));
			Assert.True(timer.progressBar.value > progress);

			Assert.True(timer.freeCompleteButton.interactable);
			timer.freeCompleteButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => !headquarters.IsUpgrading()));
			Assert.Equal(2, headquarters.Level);
			Assert.True(game.RunUntil(() => Panel(upgrade) == null));

			// Two minutes to go is past the free finish: its button does nothing.
			Structure barracks = game.Home.GetStructureBySlot("slot6", 0);
			timer = Upgrade(SlotType.Barracks, barracks);
			Assert.False(timer.freeCompleteButton.interactable);
			timer.freeCompleteButton.onClick.Invoke();
			game.RunUntil(() => false, 0.3);
			Assert.True(barracks.IsUpgrading());
			Assert.Equal(1, barracks.Level);
		}

		private TimerComponentPanel Panel(ITimer timer)
		{
			return game.Timers.GetComponentsInChildren<TimerComponentPanel>().FirstOrDefault(p => p.Timer == timer);
		}
	}
}
