/*
 * Keeps a scrollable list with one row for each GameTimer whose type is not Other. On enable it
 * starts a one-second refresh, builds rows for all timers TimerManager currently holds, and
 * subscribes to timer events. A Started event adds a row and a Finished event removes one. On
 * disable it stops the refresh, unsubscribes and destroys the rows, so the list is rebuilt each
 * time the panel is shown. The panel height is recalculated from the row count after each add or
 * remove.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This panel shows multiple timers and their statuses in a scrollable window.
/// </summary>
public class ExpandedTimerPanel : MonoBehaviour
{
    public GameObject expandedTimerPrefab = null;
    public Transform scrollView = null;

    private List<ExpandedTimerComponentPanel> timerPanels = new List<ExpandedTimerComponentPanel>();

    public void OnEnable()
	{
        // The IsInvoking guard prevents a second repeating Refresh. The first call comes after a
        // one-second delay.
        if (!IsInvoking("Refresh"))
		{
            InvokeRepeating("Refresh", 1.0f, 1.0f);
        }

        // The refresh is scheduled before this session check, so it runs even when no session
        // exists.
        IGameSession session = GameManager.GetGameSessionHelper ();
        if (session == null || session.IsDisposed)
            return;

        TimerManager tm = TimerManager.Instance();
        foreach(ITimer timer in tm.GetTimers())
        {
            AddTimerPanel(timer);
        }
    
        // Subscribing after the initial rows are built means the events only need to handle
        // changes.
        tm.TimerEvent += OnTimerEvent;
    }

    public void OnDisable()
	{
        if (IsInvoking("Refresh"))
		{
            CancelInvoke("Refresh");
        }

        IGameSession session = GameManager.GetGameSessionHelper ();
        if (session == null || session.IsDisposed)
            return;

        TimerManager tm = TimerManager.Instance();
        if (tm != null)
        {
            tm.TimerEvent -= OnTimerEvent;
        }

        ClearTimerPanels();
    }

    private void OnTimerEvent(object sender, EventArgs e)
    {
        // The subscription lives on TimerManager, so the handler can fire after this object is
        // destroyed. Events that arrive while the GameObject is inactive are ignored.
        if (this.IsDestroyed())
            return;

        TimerEventArgs timer = e as TimerEventArgs;
        if (timer == null || !gameObject.activeSelf)
            return;

        ITimer val = timer.timer;
        if (timer.eventType == TimerEventType.Started)
        {
            AddTimerPanel(val);
        }
        else if (timer.eventType == TimerEventType.Finished)
        {
            RemoveTimerPanel(val);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            ExpandedTimerComponentPanel panel = timerPanels[i];
            panel.Refresh();
        }
    }

    private void AddTimerPanel(ITimer timer)
    {
        GameTimer gameTimer = timer as GameTimer;
        // Non-GameTimers and timers of type Other get no row here, both when the list is built and
        // when a Started event arrives.
        if (gameTimer == null || gameTimer.GetTimerType() == TimerType.Other)
            return;

        GameObject timerObject = UnityUtils.InstantiateFromPrefab(expandedTimerPrefab, scrollView);
        ExpandedTimerComponentPanel timerPanel = timerObject.GetComponent<ExpandedTimerComponentPanel>();
        timerPanel.Init(timer);
        timerPanels.Add(timerPanel);

        // The width is fixed at 834 and only the height follows the row count.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(834, CalculatePanelHeight());
    }

    public void ClearTimerPanels()
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            ExpandedTimerComponentPanel panel = timerPanels[i];
            Destroy(panel.gameObject);
        }

        timerPanels.Clear();
    }

    private void RemoveTimerPanel(ITimer timer)
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            ExpandedTimerComponentPanel panel = timerPanels[i];
            // Rows are matched with Equals. The row leaves the list before its GameObject is
            // destroyed, so the height calculation sees the new count.
            if (timer.Equals(panel.Timer))
            {
                timerPanels.RemoveAt(i);
                Destroy(panel.gameObject);

                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(834, CalculatePanelHeight());
            }
        }
    }

    /// <summary>
    /// Clamped between 230 and 460. For example, 0 to 2 rows give 230, 3 rows give 280, 4 give 370,
    /// 5 give 460, and 6 or more stay at 460.
    /// </summary>
    private int CalculatePanelHeight()
    {
        if (timerPanels.Count <= 2)
            return 2 * 115;
        else if (timerPanels.Count >= 6)
            return 4 * 115;
        else
            return (90 * timerPanels.Count) + 10;
    }
}
