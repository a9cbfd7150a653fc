using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Activity.Panel;
using System;
using UnityEngine;

namespace BelsaNex.ClientUnity.Activity
{
	/// <summary>
	/// An Activity is referenced by the Controller and holds functions to work with the supplied
	/// Window type.
	/// </summary>
	public partial class Activity : IActivity
	{
		/// <summary>
		/// The stack of windows to show
		/// </summary>
		private PanelStack panelStack;

		private bool finished;

		/// <summary>
		/// Stored value for when we back up the chain where we don't need to do any layout
		/// setting
		/// </summary>
		private readonly bool initialAnimationFlag;

		/// <summary>
		/// Raised at most once, when the stack empties through Back, Home or Close.
		/// </summary>
		public event Action ActivityEnded;

		/// <summary>
		/// All constructors push without showing anything. Init shows the top panel.
		/// </summary>
		public Activity(bool doAnimation, IPanel panel)
		{
			this.initialAnimationFlag = doAnimation;
			// Create a new PanelStack to hold all the windows that we show
			panelStack = new PanelStack(this);
			// Add the window to show
			panelStack.Push(new PanelData(panel), false);
		}

		public Activity(bool doAnimation, PanelData panelData)
		{
			this.initialAnimationFlag = doAnimation;
			// Create a new PanelStack to hold all the windows that we show
			panelStack = new PanelStack(this);
			// Add the window to show
			panelStack.Push(panelData, false);
		}

		/// <summary>
		/// The last panel in the array ends up on top and is the one Init shows.
		/// </summary>
		public Activity(bool doAnimation, IPanel[] panels)
		{
			this.initialAnimationFlag = doAnimation;
			// Create a new PanelStack to hold all the windows that we show
			panelStack = new PanelStack(this);
			for (int i = 0; i < panels.Length; i++)
			{
				IPanel panel = panels[i];
				// Add each window to show
				panelStack.Push(new PanelData(panel), false);
			}
		}

		/// <summary>
		/// Used to show the first window when the ActivityManager has assigned it to the
		/// appropriate container.
		/// </summary>
		public void Init()
		{
			PanelData panelData = panelStack.Peek();
			// Show our first window, with the animation
			ActivityManager.GetActivityManager().ActivityPresenter.Show(panelData, initialAnimationFlag);
		}

		/// <summary>
		/// Show a window via the activity.  Deals with changing all values of the activity
		/// containers.  E.g Windows and Popups
		/// </summary>
		/// <param name="panel">panel to show</param>
		/// <param name="doAnimation">Whether we should animate</param>
		public void Show(IPanel panel, bool doAnimation)
		{
			Show(panel, PanelType.Window, true, doAnimation);
		}

		public void Show(IPanel panel, PanelType type, bool darkenBackground, bool doAnimation)
		{
			if (panel == null)
			{
				FrameworkLogger.Error("Window was null in WindowActivity.Show()");
				return;
			}
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			// Check we haven't already shown it, this should help prevent when the client sends
			// the same event to a window to show consecutively
			if (activityManager.PreventDuplicateWindows)
			{
				PanelData showingPanelData = panelStack.Peek();
				if (showingPanelData != null && showingPanelData.Panel == panel)
					return;
			}
			// A new window hides everything down to and including the nearest window below it, and
			// removes the popups above it. Earlier windows stay in the stack so Back can return to
			// them.
			if (type == PanelType.Window)
			{
				panelStack.ValidateStack();
				// If we are a window loop through until we find a window, hide as we go along
				for (int i = panelStack.Count() - 1; i >= 0; i--)
				{
					PanelData panelData = panelStack.ElementAt(i);
					PanelType panelType = panelData.Type;
					// Hide it
					activityManager.ActivityPresenter.Hide(panelData, false);
					// Keep removing until we have hit another window
					if (panelType == type)
					{
						// Finish as we have encountered another window
						break;
					}
					else
					{
						// Remove the popup or none from the activity
						panelStack.RemoveAt(i);
					}
				}
			}
			else if (type == PanelType.Popup)
			{
				if (!activityManager.PreventDuplicateWindows)
				{
					// If we are a popup we should leave the window so that the background
					// window to the popup is not hidden, but we check to see if the popup
					// has already been shown we should return
					PanelData showingPanelData = panelStack.Peek();
					if (showingPanelData != null && showingPanelData.Panel == panel)
						return;
				}
			}
			PanelData newPanelData = new PanelData(panel, type, darkenBackground);
			// This covers popup & window type
			panelStack.Push(newPanelData, true);
			// Return if we could not show the window
			if (!activityManager.ActivityPresenter.Show(newPanelData, doAnimation))
			{
				FrameworkLogger.Warning("Unable to show panel: " + type);
				Back(doAnimation);
			}
		}

		/// <summary>
		/// Go back to the last window
		/// </summary>
		public bool Back(bool doAnimation)
		{
			// If theres no windows left, return false so that the client knows we are finished
			if (panelStack.IsEmpty())
				return false;

			ActivityManager activityManager = ActivityManager.GetActivityManager();

			// Remove and hide the last window 
			PanelData hidePanelData = panelStack.Pop();
			bool hadWindow = hidePanelData != null;
			// Show the new last window if we have one
			PanelData showPanelData = panelStack.Peek();
			bool hasWindow = showPanelData != null;
			// Restore previous window - this is so we can have popups back to the same window
			bool hasPreviousWindow = hadWindow && hidePanelData.Panel != null && hidePanelData.Panel.PreventBackAnimation();
			if (hadWindow)
			{
				if (hasPreviousWindow)
				{
					activityManager.ActivityPresenter.Hide(hidePanelData, doAnimation && !hasWindow);
				}
				else
					activityManager.ActivityPresenter.Hide(hidePanelData, doAnimation);
			}
			if (hasWindow)
			{
				// This restores a popup i.e hidden behind the last popup that was closed
				if (activityManager.BackRestoresWindows &&
					showPanelData.Type == PanelType.Popup)
				{
					PanelData panelData = panelStack.PeekPrevious();
					if (panelData != null)
					{
						if (activityManager.ActivityPresenter.Show(panelData, false))
						{
							RefreshPanel(panelData);
						}
					}
				}
				// Now show the window
				if (hasPreviousWindow)
				{
					// If it was a popup and we have another popup in the stack, don't animate
					if (!activityManager.ActivityPresenter.Show(showPanelData, doAnimation && !hadWindow))
					{
						// We can't show the previous panel, so go back one more level
						return Back(doAnimation);
					}
					else
						RefreshPanel(showPanelData);
				}
				else
				{
					// Always animate the window though
					if (!activityManager.ActivityPresenter.Show(showPanelData, doAnimation))
					{
						// We can't show the previous panel, so go back one more level
						return Back(doAnimation);
					}
					else
						RefreshPanel(showPanelData);
				}
			} 
			else
			{
				// If we have no windows in the panelStack, end this activity
				Finish();
			}
			return true;
		}

		private void RefreshPanel(PanelData panelData)
		{
			if (panelData != null && panelData.Panel != null)
				panelData.Panel.OnPanelRefresh();
		}

		/// <summary>
		/// Inserts the window at the bottom of the Activity loop; e.g. one level above the
		/// initial window.
		/// </summary>
		/// <param name="panel">panel to show</param>
		public void Insert(IPanel panel, PanelType panelType)
		{
			// Insert the Panel at the bottom of the stack
			panelStack.Insert(new PanelData(panel, panelType, true));
		}

		/// <summary>
		/// Pops everything except the bottom panel and shows it without animation. With only one
		/// panel this does nothing.
		/// </summary>
		public void Home()
		{
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			// Loop through the items and pop/hide them as we go
			int n = panelStack.Count();
			if (n <= 0)
				return;
			if (n == 1)
			{
				FrameworkLogger.Warning("Attempted to go Home but only one window present in Activity");
				return;
			}
			for (int i = 0; i < n - 1; i++)
			{
				PanelData panelData = panelStack.Pop();
				if (panelData != null)
					activityManager.ActivityPresenter.Hide(panelData, false);	
			}
			// Get the new last Panel and show it
			PanelData newPanelData = panelStack.Peek();
			if (newPanelData != null)
				activityManager.ActivityPresenter.Show(newPanelData, false);
			else
				Finish();
		}

		/// <summary>
		/// Finish this Activity and hide all panels
		/// </summary>
		public void Close(bool doAnimation)
		{
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			// Loop through the items, pop and hide them as we go
			int n = panelStack.Count();
			for (int i = 0; i < n; i++)
			{
				PanelData panelData = panelStack.Pop();
				if (panelData != null)
					activityManager.ActivityPresenter.Hide(panelData, doAnimation);
			}
			// Close the Activity
			Finish();
		}

		public int Count()
		{
			return panelStack.Count();
		}

		/// <summary>
		/// Clears the stack even when the activity already finished, but ActivityEnded is raised
		/// only the first time.
		/// </summary>
		private void Finish()
		{
			// Clear any remaining panels
			panelStack.Clear();
			// Notify me if we havent already
			if (!finished)
			{
				finished = true;
				if (ActivityEnded != null)
				{
					ActivityEnded();
				}
			}
		}

		/// <summary>
		/// Returns the last window shown
		/// Returns null if there are no windows
		/// </summary>
		public IPanel GetCurrentPanel()
		{
			PanelData panelData = panelStack.Peek();
			if (panelData == null)
				return null;
			return panelData.Panel;
		}

		public PanelData GetPanelData(IPanel panel)
		{
			return panelStack.GetPanelData(panel);
		}

		public PanelStack GetStack() {
			return panelStack;
		}		
	}
}
