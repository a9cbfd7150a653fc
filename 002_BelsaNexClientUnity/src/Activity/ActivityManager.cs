/*
 * Holds one process-wide current activity, created lazily by GetActivityManager, and routes the
 * static Show, Back, Home and Close calls to it. Show starts a new activity when none exists.
 * SetActivity swaps activities, closes the old one without animation and raises
 * FirstActivityStarted, LastActivityEnded and ActivityChanged. An activity that ends itself is
 * cleared through its ActivityEnded event. PanelStack reports its changes back here through
 * FireStackChanged, which passes them on to ActivityStackChanged listeners.
 */
using System;
using BelsaNex.ClientUnity.Activity.Panel;

namespace BelsaNex.ClientUnity.Activity {
  public class ActivityManager {

    public delegate void ActivityDelegate(IActivity activity);
    public delegate void ChangedActivityDelegate(IActivity activity, IActivity prevActivity);

    /// <summary>
    /// Created on the first GetActivityManager call and then reused by every static method below.
    /// </summary>
    private static ActivityManager instance = null;

    private IActivity           activity          = null;
    public  ActivityDelegate    FirstActivityStarted;
    public  ActivityDelegate    LastActivityEnded;
    public  ChangedActivityDelegate ActivityChanged;
    public  ActivityDelegate    ActivityStackChanged;

    public IActivityPresenter ActivityPresenter { get; set; }

    public bool PreventDuplicateWindows { get; set; }
    public bool BackRestoresWindows {get; set; }


    public ActivityManager() {
      // The default presenter only logs a warning and reports success, so panels stay invisible
      // until a real presenter is assigned.
      ActivityPresenter = new SinkHoleActivityPresenter();
    }

    public IActivity GetActivity() {
      return this.activity;
    }

    /// <summary>
    /// The handler is removed from the old activity before it is closed, so an ActivityEnded raised
    /// during Close cannot re-enter here and null out the activity just set. FirstActivityStarted
    /// fires only when the slot was empty. LastActivityEnded fires only when a non-null activity is
    /// replaced by null. ActivityChanged fires on every call, even null to null.
    /// </summary>
    protected void SetActivity(IActivity activity) {
      bool started = (this.activity == null);
      IActivity prev = this.activity;
      this.activity = activity;
      if(prev != null) {
        prev.ActivityEnded -= OnActivityEnded;
        prev.Close(false);
      }
      if(activity != null) {
        // Init runs before the handler is attached and before any listener sees the new activity.
        activity.Init();
        activity.ActivityEnded += OnActivityEnded;
        if(started && FirstActivityStarted != null) {
          FirstActivityStarted(activity);
        }
        FireStackChanged(activity);
      } else if(!started && LastActivityEnded != null) {
        LastActivityEnded(prev);
      }
      if(ActivityChanged != null) {
        ActivityChanged(activity, prev);
      }
    }

    /// <summary>
    /// Called when the current activity raises ActivityEnded. Passing null here closes the ending
    /// activity once more and fires LastActivityEnded.
    /// </summary>
    private void OnActivityEnded() {
      SetActivity(null);
    }

    /// <summary>
    /// Drops the current activity without calling Close and without firing any listener, unlike
    /// SetActivity(null).
    /// </summary>
    public void ClearActivity() {
      if(activity != null) {
        activity.ActivityEnded -= OnActivityEnded;
        activity = null;
      }
    }

    /// <summary>
    /// ActivityStackChanged is left attached. Only the three lifecycle listeners are reset.
    /// </summary>
    public void ClearListeners() {
      FirstActivityStarted = null;
      LastActivityEnded = null;
      ActivityChanged = null;
    }

    /**
     * Static Implementation
     * It is recommended that these methods be used as the interface to the activity system
     */

    public static ActivityManager GetActivityManager() {
      if(instance == null) {
        instance = new ActivityManager();
      }
      return instance;
    }

    /// <summary>
    /// Replaces any current activity, so the previous one is closed without animation.
    /// </summary>
    public static Activity NewActivity(IPanel panel, bool doAnimation = true) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        Activity activity = new Activity(doAnimation, panel);
        act.SetActivity(activity);
        return activity;
      }
      return null;
    }

    public static Activity NewActivity(IPanel panel, PanelType panelType, bool doAnimation) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        Activity activity = new Activity(doAnimation, new PanelData(panel, panelType));
        act.SetActivity(activity);
        return activity;
      }
      return null;
    }

    public static void NewActivity(IPanel[] panels, bool doAnimation) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        Activity activity = new Activity(doAnimation, panels);
        act.SetActivity(activity);
      }
    }

    /// <summary>
    /// With no current activity, a new one is started holding just this panel. Otherwise the panel
    /// is pushed onto the existing activity with darkenBackground set to true.
    /// </summary>
    public static void Show(IPanel panel, PanelType panelType, bool doAnimation = true) {
      ActivityManager act = GetActivityManager();
      if(act == null || act.GetActivity() == null) {
        NewActivity(panel, panelType, doAnimation);
      } else {
        act.GetActivity().Show(panel, panelType, true, doAnimation);
      }
    }

    public static void Show(IPanel panel, bool doAnimation = true) {
      Show(panel, PanelType.Window, doAnimation);
    }

    /**
     * Performs the back operation on the current activity.
     */
    public static bool Back(bool doAnimation) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        IActivity activity = act.GetActivity();
        // Returns false when there is no activity. Otherwise it returns whatever the activity's
        // Back reports.
        return (activity != null && activity.Back(doAnimation));
      }
      return false;
    }

    public static bool Back() {
      return Back(true);
    }

    public static void Home() {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        IActivity activity = act.GetActivity();
        if(activity != null) {
          activity.Home();
        }
      }
    }

    public static void Close(bool doAnimation = true) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        IActivity activity = act.GetActivity();
        if(activity != null) {
          activity.Close(doAnimation);
        }
      }
    }

    public static bool HasActivity() {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        IActivity activity = act.GetActivity();
        // An activity whose panel count is zero counts as no activity here.
        return (activity != null && activity.Count() > 0);
      }
      return false;
    }

    public static bool IsCurrentPanelActive(IPanel panel) {
      ActivityManager act = GetActivityManager();
      if(act != null) {
        IActivity activity = act.GetActivity();
        if(activity != null) {
          IPanel current = activity.GetCurrentPanel();
          if(current != null) {
            // Compares references, so only the exact panel instance on top matches.
            return current == panel;
          }
        }
      }
      return false;
    }

    internal static void FireStackChanged(IActivity activity) {
      ActivityManager act = GetActivityManager();
      if(act == null) {
        return;
      }
      if(act.ActivityStackChanged != null) {
        // The delegate is copied to a local before the call, so a listener removed in the meantime
        // cannot leave a null delegate to invoke.
        ActivityDelegate tmp = act.ActivityStackChanged;
        tmp(activity);
      }
    }
  }
}
