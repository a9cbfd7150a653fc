/*
 * Shows at most three timer entries plus a count of the rest. When a qualifying GameTimer starts,
 * it gets an entry if fewer than three exist; otherwise it joins overflowTimers, whose size the
 * overflow panel shows. When a shown timer finishes, the oldest queued timer takes over that
 * entry, which moves to the end. Refresh runs each second to update the entries and enable the
 * expand button while any entry exists. Completed timers are pruned when the panel is enabled.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This panel shows the top three active timers.
/// </summary>
public class TimerPanel : MonoBehaviour
{
    public GameObject timerPanelPrefab = null;
    public GameObject overflowPanelPrefab = null;

    public Button expandBox = null;
    public Transform parent = null;

    /// <summary>
    /// Caps the number of entries. Overflow timers are only queued once this many entries exist.
    /// </summary>
    private const Int32 maxTimers = 3;

    private List<TimerComponentPanel> timerPanels;
    /// <summary>
    /// Kept in start order, so index 0 is the next timer to get an entry.
    /// </summary>
    private List<ITimer> overflowTimers;

    private TimerOverflowPanel overflowPanel;
    
    public TimerPanel()
    {
        timerPanels = new List<TimerComponentPanel>(maxTimers);
        overflowTimers = new List<ITimer>(maxTimers);
    }

    public void Start()
    {
        IGameSession session = GameManager.GetGameSessionHelper ();
        if (session == null || session.IsDisposed)
            return;

        TimerManager tm = TimerManager.Instance();
        tm.TimerEvent += OnTimerEvent;
    }

    public void OnDestroy()
    {
        // TimerManager outlives the session, so this unsubscribes even after the session ended.
        TimerManager tm = TimerManager.Instance();
        if (tm != null)
        {
            tm.TimerEvent -= OnTimerEvent;
        }
    }

    public void OnEnable()
    {
        if (!IsInvoking("Refresh"))
        {
            InvokeRepeating("Refresh", 0.0f, 1.0f);
        }

        RemoveExpiredTimers();
    }

    public void OnDisable()
    {
        if (IsInvoking("Refresh"))
        {
            CancelInvoke("Refresh");
        }
    }

    /// <summary>
    /// The queue is pruned first. Removing an entry promotes overflowTimers[0], so this order keeps
    /// an already completed timer from being promoted.
    /// </summary>
    private void RemoveExpiredTimers()
    {
        for (int i = overflowTimers.Count - 1; i >= 0; i--)
        {
            ITimer timer = overflowTimers[i];
            if (timer.IsCompleted())
            {
                overflowTimers.RemoveAt(i);
            }
        }

        for (int i = timerPanels.Count - 1; i >= 0; i--)
        {
            TimerComponentPanel panel = timerPanels[i];
            if (panel.Timer.IsCompleted())
            {
                RemoveTimerPanel(panel);
            }
        }

        // Brings the overflow count in line with the pruned queue, and removes the overflow panel
        // when the queue is empty.
        UpdateOverflowComponent();
    }

    private void UpdateOverflowComponent()
    {
        if (overflowTimers.Count == 0)
        {
            RemoveOverflow();
        }
        else
        {
            // The overflow panel is created only when first needed, and then reused while the
            // queue is non-empty.
            if (overflowPanel == null)
                AddOverflow();

            overflowPanel.SetText(overflowTimers.Count);
        }
    }

    private void OnTimerEvent(object sender, EventArgs e)
    {
        TimerEventArgs timer = e as TimerEventArgs;
        if (timer == null)
            return;

        ITimer val = timer.timer;
        GameTimer gameTimer = val as GameTimer;
        if (gameTimer == null || gameTimer.GetTimerType() == TimerType.Other)
            return;

        if (timer.eventType == TimerEventType.Started)
        {
            // For example, with three entries shown, a fourth Started event queues that timer and
            // the overflow panel shows 1.
            if (timerPanels.Count == maxTimers)
            {
                overflowTimers.Add(val);
                UpdateOverflowComponent();
            }
            else
            {
                AddTimerPanel(val);
            }
        }
        else if (timer.eventType == TimerEventType.Finished)
        {
            // The timer is dropped from the queue, which does nothing if it is not queued. Its
            // entry, if any, is then removed or handed to a queued timer. For example, with A, B,
            // C shown and D, E queued, B finishing leaves A, C, D shown and a count of 1.
            overflowTimers.Remove(val);
            RemoveTimerPanel(val);
            UpdateOverflowComponent();
        }
    }

    private void ShuffleToEnd(int index)
    {
        TimerComponentPanel timer = timerPanels[index];
        // Each later entry shifts one slot left, in both the list and the transform sibling order.
        // For example, index 0 of [A, B, C] gives [B, C, A].
        for (int i = index+1; i < timerPanels.Count; i++)
        {
            timerPanels[i-1] = timerPanels[i];
            timerPanels[i-1].transform.SetSiblingIndex (i-1);
        }

        timerPanels[timerPanels.Count - 1] = timer;
        timer.transform.SetSiblingIndex (timerPanels.Count - 1);
    }

    private void RemoveTimerPanel(TimerComponentPanel panel)
    {
        if (overflowTimers.Count > 0)
        {
            // The oldest queued timer is taken before looking up the panel, so it always leaves
            // the queue.
            ITimer timer = overflowTimers[0];
            overflowTimers.RemoveAt(0);

            // A panel not in the list gets no reuse; a new entry is created for the promoted timer
            // instead.
            int i = timerPanels.IndexOf(panel);
            if (i < 0)
            {
                AddTimerPanel(timer);
            }
            else
            {
                // The reused panel moves to the end, so the promoted timer appears after those
                // already shown.
                ShuffleToEnd (i);
                panel.Init (timer);
            }
        }
        else
        {
            timerPanels.Remove (panel);
            Destroy (panel.gameObject);
        }
    }

    private TimerComponentPanel GetPanel(ITimer timer)
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            TimerComponentPanel panel = timerPanels[i];
            if (object.ReferenceEquals (panel.Timer, timer))
            {
                return panel;
            }
        }

        return null;
    }

    private void RemoveTimerPanel(ITimer timer)
    {
        TimerComponentPanel panel = GetPanel (timer);
        if (panel != null)
        {
            RemoveTimerPanel (panel);
        }
    }

    private void AddTimerPanel(ITimer timer)
    {
        GameObject timerPanelObject = GameObject.Instantiate(timerPanelPrefab);
        // SetParent keeps the world transform by default, so the scale is reset to one afterwards.
        timerPanelObject.transform.SetParent(parent);
        timerPanelObject.transform.localScale = Vector3.one;
        TimerComponentPanel panel = timerPanelObject.GetComponent<TimerComponentPanel>();
        panel.Init(timer);

        timerPanels.Add(panel);
    }

    private void AddOverflow()
    {
        GameObject overflowPanelObject = GameObject.Instantiate(overflowPanelPrefab);
        overflowPanelObject.transform.SetParent(parent);
        overflowPanelObject.transform.localScale = Vector3.one;
        // The overflow panel's position is also reset to zero under parent.
        overflowPanelObject.transform.localPosition = Vector3.zero;
        overflowPanel = overflowPanelObject.GetComponent<TimerOverflowPanel>();
        
    }

    private void RemoveOverflow()
    {
        if (overflowPanel != null)
        {
            Destroy(overflowPanel.gameObject);
            // Cleared so that UpdateOverflowComponent creates a fresh panel the next time the
            // queue fills.
            overflowPanel = null;
        }
    }

    private void Refresh()
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            TimerComponentPanel panel = timerPanels[i];
            panel.RefreshTimer();
        }

        // The expand button can only be pressed while at least one entry is shown.
        if (timerPanels.Count > 0)
        {
            expandBox.interactable = true;
        } 
        else
        {
            expandBox.interactable = false;
        }
    }
}
