/*
 * Shows rows for running GameTimers whose type is not Other, in a panel that can be collapsed or
 * expanded. It subscribes to TimerManager in Start and unsubscribes in OnDestroy. Rows are
 * therefore added and removed by Started and Finished events even while the panel is disabled.
 * Disabling only stops the one-second Refresh. On enable, rows whose timers have completed in the
 * meantime are removed. ToggleTimerPanel switches between a fixed collapsed height and a height
 * derived from the row count, bounded by the collapsed and expanded heights.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StandaloneTimerPanel : MonoBehaviour
{
    public GameObject timerPanelPrefab = null;
    public Button expandBox = null;
    public Image expandArrow = null;
    public Transform parent = null;

    /// <summary>
    /// Created in the constructor and never reassigned, so event handlers and Refresh can always
    /// use it.
    /// </summary>
    private List<ExpandedTimerComponentPanel> timerPanels;

    /// <summary>
    /// These bound the height set through sizeDelta. The collapsed value is also the minimum
    /// expanded height.
    /// </summary>
    private static int collapsedHeight = 380;
    private static int expandedHeight = 840;

    private bool isCollapsed = true;

    public StandaloneTimerPanel()
    {
        timerPanels = new List<ExpandedTimerComponentPanel>();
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
        IGameSession session = GameManager.GetGameSessionHelper ();
        if (session == null || session.IsDisposed)
            return;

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
            // A delay of zero refreshes all rows at once when the panel is shown.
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

    private void RemoveExpiredTimers()
    {
        // Walks backwards so that removing entry i does not shift entries still to be visited.
        for (int i = timerPanels.Count - 1; i >= 0; i--)
        {
            ExpandedTimerComponentPanel panel = timerPanels[i];
            if (panel.Timer.IsCompleted())
            {
                RemoveTimerPanel(panel);
            }
        }
    }

    private void OnTimerEvent(object sender, EventArgs e)
    {
        TimerEventArgs timer = e as TimerEventArgs;
        if (timer == null)
            return;

        ITimer val = timer.timer;
        GameTimer gameTimer = val as GameTimer;
        // Non-GameTimers and timers of type Other never get a row.
        if (gameTimer == null || gameTimer.GetTimerType() == TimerType.Other)
            return;

        if (timer.eventType == TimerEventType.Started)
        {
            AddTimerPanel (val);
        }
        else if (timer.eventType == TimerEventType.Finished)
        {
            RemoveTimerPanel (val);
        }
    }

    private void ShuffleToEnd(int index)
    {
        ExpandedTimerComponentPanel timer = timerPanels[index];
        for (int i = index+1; i < timerPanels.Count; i++)
        {
            timerPanels[i-1] = timerPanels[i];
            timerPanels[i-1].transform.SetSiblingIndex (i-1);
        }

        timerPanels[timerPanels.Count - 1] = timer;
        timer.transform.SetSiblingIndex (timerPanels.Count - 1);
    }

    /// <summary>
    /// The panel leaves the list before its GameObject is destroyed, so later loops never see a
    /// destroyed row.
    /// </summary>
    private void RemoveTimerPanel(ExpandedTimerComponentPanel panel)
    {
        timerPanels.Remove (panel);
        Destroy (panel.gameObject);
    }

    private ExpandedTimerComponentPanel GetPanel(ITimer timer)
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            ExpandedTimerComponentPanel panel = timerPanels [i];
            // Matches by reference, so only the exact timer instance given at Init is found.
            if (object.ReferenceEquals (panel.Timer, timer))
            {
                return panel;
            }
        }

        return null;
    }

    private void RemoveTimerPanel(ITimer timer)
    {
        ExpandedTimerComponentPanel panel = GetPanel (timer);
        if (panel != null)
        {
            RemoveTimerPanel (panel);
        }
    }

    private void AddTimerPanel(ITimer timer)
    {
        // The new row is created under parent and is appended to the end of the list.
        GameObject panelObject = UnityUtils.Instantiate2D(timerPanelPrefab, parent.gameObject);
		ExpandedTimerComponentPanel panel = panelObject.GetComponent<ExpandedTimerComponentPanel>();
        panel.Init(timer);

        timerPanels.Add(panel);
    }

    private void Refresh()
    {
        for (int i = 0; i < timerPanels.Count; i++)
        {
            ExpandedTimerComponentPanel panel = timerPanels[i];
            panel.Refresh();
        }
    }

    public void ToggleTimerPanel()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();

        // The arrow points at 90 degrees while collapsed and 270 while expanded.
        isCollapsed = !isCollapsed;
        int rotation = isCollapsed ? 90 : 270;
        expandArrow.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, rotation);

        // Expanding uses the row-based size. Collapsing always returns to collapsedHeight, and the
        // width is kept.
        float height = isCollapsed ? collapsedHeight : CalculatePanelSize ();
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }
    
    private float CalculatePanelSize()
    {
        // The height is the row count times the prefab's height, plus 84 for the arrows. For
        // example, with 100-high rows, 5 rows give 584 and are kept as is. 9 rows give 984, which
        // is capped at 840. 2 rows give 284, which is raised to 380.
        float panelSize = timerPanels.Count * timerPanelPrefab.GetComponent<RectTransform> ().rect.height;
        float buffer = 42.0f * 2; // amount of height taken up by the arrow in the beginning and end of the list
        float size = panelSize + buffer;

        if (size > expandedHeight)
        {
            size = expandedHeight;
        }
        else if (size < collapsedHeight)
        {
            size = collapsedHeight;
        }

        return size;
    }
}
