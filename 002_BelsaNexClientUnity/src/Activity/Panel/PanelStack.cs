/*
 * A list-backed panel stack for one activity, whose top is the last element. Peek, PeekPrevious,
 * Pop and GetNextPanelOfType first prune null entries and entries without a panel. Push with
 * changed set, and Pop, notify both the local StackChanged handler through MessageQueue and the
 * ActivityManager listeners. RemoveAt, Insert and Clear change the list without pruning and
 * without any notification.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using System;

namespace BelsaNex.ClientUnity.Activity.Panel {
  public class PanelStack {

    /// <summary>
    /// Passed to ActivityManager.FireStackChanged so listeners know which activity's stack changed.
    /// </summary>
    private Activity activity;

    private List<PanelData> panelStack;

    public EventHandler StackChanged;
    
    public PanelStack(Activity activity) {
      this.activity = activity;
      panelStack = new List<PanelData>();
    }

    public bool IsEmpty() {
      return panelStack.Count == 0;
    }

    public int Count() {
      return panelStack.Count;
    }

    public void ValidateStack() {
      // Walks backwards so that RemoveAt does not shift entries that are still to be checked.
      for(int i = panelStack.Count - 1; i >= 0; i -= 1) {
        PanelData pd = panelStack[i];
        if(pd == null || pd.Panel == null) {
          panelStack.RemoveAt(i);
        }
      }
    }

    public PanelData Peek() {
      ValidateStack();
      if(panelStack.Count == 0) {
        return null;
      }
      return panelStack[panelStack.Count - 1];
    }

    public PanelData PeekPrevious() {
      ValidateStack();
      // Needs at least two entries. With one entry the top has no predecessor, so the result is
      // null.
      if(panelStack.Count <= 1) {
        return null;
      }
      return panelStack[panelStack.Count - 2];
    }

    /// <summary>
    /// Returns null when the stack is empty after pruning.
    /// </summary>
    public PanelData Pop() {
      ValidateStack();
      if(panelStack.Count == 0) {
        return null;
      }
      int index = panelStack.Count - 1;
      PanelData pd = panelStack[index];
      panelStack.RemoveAt(index);
      MessageQueue.Invoke(StackChanged, this);
      ActivityManager.FireStackChanged(activity);
      return pd;
    }

    public PanelData ElementAt(int index) {
      return panelStack[index];
    }

    /// <summary>
    /// No pruning and no notification. An index outside the list throws ArgumentOutOfRangeException
    /// from List.
    /// </summary>
    public PanelData RemoveAt(int index) {
      PanelData pd = panelStack[index];
      panelStack.RemoveAt(index);
      return pd;
    }
    
    public PanelData GetPanelData(IPanel panel) {
      // Searches from the top, so the entry nearest the top wins when a panel appears twice.
      for(int i = panelStack.Count - 1; i >= 0; i -= 1) {
        PanelData pd = panelStack[i];
        if(pd.Panel == panel) {
          return pd;
        }
      }
      return null;
    }

    /// <summary>
    /// Collects entries from the top downwards, up to and including the first one of the given
    /// type. With the stack [W1, P1, P2] and type Window, the result is [P2, P1, W1]. If nothing
    /// matches, every entry is returned, and an empty stack yields null.
    /// </summary>
    public List<PanelData> GetNextPanelOfType(PanelType type) {
      ValidateStack();
      List<PanelData> result = null;
      for(int i = panelStack.Count - 1; i >= 0; i -= 1) {
        PanelData panel = panelStack[i];
        if(result == null) {
          result = new List<PanelData>(1);
        }
        result.Add(panel);
        if(panel.Type == type) {
         break; 
        }
      }
      return result;
    }

    /// <summary>
    /// The changed flag lets callers push several panels and notify only once.
    /// </summary>
    public void Push(PanelData panel, bool changed) {
      panelStack.Add(panel);
      if(changed) {
        MessageQueue.Invoke(StackChanged, this);
        ActivityManager.FireStackChanged(activity);
      }
    }

    public void Insert(PanelData panel) {
      // Inserts at the bottom of the stack, index 0.
      panelStack.Insert(0, panel);
    }

    public void Clear() {
      panelStack.Clear();
    }
  }
}
