/*
 * Tests of the activity manager's panel stack: a window opened as a new activity, a popup over it,
 * and Back closing them in turn until the activity ends. A second window hides the panels below
 * it, and an activity holding only a null panel ends on Back. The first two tests reset the
 * manager and set a UnityActivityPresenter first, then clear it in finally.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;
using UnityEngine;
using Xunit;

namespace Darkzone.Tests.ClientUnity
{
	[Collection("Framework")]
	public class ActivityTests
	{
		/// <summary>
		/// Counts OnPanelRefresh calls so a test can check that Back refreshes the panel it
		/// uncovers.
		/// </summary>
		public class TestPanel : Panel
		{
			public int refreshes;

			public override bool BlockInput()
			{
				return false;
			}

			public override void OnPanelRefresh()
			{
				refreshes++;
			}
		}

		/// <summary>
		/// Panels start inactive, so the activeSelf asserts show that showing a panel activated it.
		/// </summary>
		private static TestPanel CreatePanel(string name)
		{
			GameObject panelObject = new GameObject(name);
			panelObject.SetActive(false);
			return panelObject.AddComponent<TestPanel>();
		}

		[Fact]
		public void APanelIsOpenedAndClosedThroughTheActivity()
		{
			ActivityManager manager = ActivityManager.GetActivityManager();
			manager.ClearActivity();
			manager.ActivityPresenter = new UnityActivityPresenter();
			IActivity ended = null;
			manager.LastActivityEnded = activity => ended = activity;
			TestPanel window = CreatePanel("window");
			TestPanel popup = CreatePanel("popup");
			try
			{
				Activity started = ActivityManager.NewActivity(window, false);
				Assert.True(window.gameObject.activeSelf);
				Assert.True(ActivityManager.IsCurrentPanelActive(window));

				ActivityManager.Show(popup, PanelType.Popup, false);
				Assert.True(popup.gameObject.activeSelf);
				Assert.True(window.gameObject.activeSelf);
				// The popup joins the window's activity, which now holds two panels.
				Assert.Equal(2, started.Count());

				Assert.True(ActivityManager.Back(false));
				Assert.False(popup.gameObject.activeSelf);
				Assert.True(ActivityManager.IsCurrentPanelActive(window));
				// Closing the popup refreshes the window below it exactly once.
				Assert.Equal(1, window.refreshes);

				Assert.True(ActivityManager.Back(false));
				Assert.False(window.gameObject.activeSelf);
				// Closing the last panel ends the activity and hands that same activity to
				// LastActivityEnded.
				Assert.Same(started, ended);
				Assert.False(ActivityManager.HasActivity());
			}
			finally
			{
				// Listeners are cleared so the LastActivityEnded callback does not reach later
				// tests.
				manager.ClearListeners();
				manager.ClearActivity();
			}
		}

		[Fact]
		public void ANewWindowHidesTheWindowBelowAndBackShowsItAgain()
		{
			ActivityManager manager = ActivityManager.GetActivityManager();
			manager.ClearActivity();
			manager.ActivityPresenter = new UnityActivityPresenter();
			TestPanel first = CreatePanel("first");
			TestPanel popup = CreatePanel("popup");
			TestPanel second = CreatePanel("second");
			try
			{
				Activity activity = ActivityManager.NewActivity(first, false);
				ActivityManager.Show(popup, PanelType.Popup, false);
				ActivityManager.Show(second, false);
				Assert.False(first.gameObject.activeSelf);
				Assert.False(popup.gameObject.activeSelf);
				// Three panels were shown, yet the activity counts two.
				Assert.Equal(2, activity.Count());

				ActivityManager.Back(false);
				Assert.True(first.gameObject.activeSelf);
				Assert.False(second.gameObject.activeSelf);
			}
			finally
			{
				manager.ClearActivity();
			}
		}

		[Fact]
		public void BackOnAnActivityLeftWithOnlyAMissingPanelEndsIt()
		{
			// An activity around a null panel still ends when Back is called.
			Activity activity = new Activity(false, (IPanel)null);
			bool ended = false;
			activity.ActivityEnded += () => ended = true;
			Assert.True(activity.Back(false));
			Assert.True(ended);
		}
	}
}
