using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base for toasts that keep their own entry queue. The same panel can be shown once per entry, in
/// arrival order.
/// </summary>
public abstract class QueuedToastPanel<T> : ToastPanel {

	/** Events in this queue must be displayed before the system moves on to the current display event. **/
	protected List<T> queue = new List<T>();

	public override CanvasGroup CanvasGroup {
		get {
			return GetComponent<CanvasGroup> ();
		}
	}

	public override RectTransform RectTransform {
		get {
			return GetComponent<RectTransform> ();
		}
	}
	
	protected void Enqueue( T detailsData ) {
		queue.Add (detailsData);
	}
	
	/// <summary>
	/// Each start consumes exactly one entry. With an empty queue the previous content stays.
	/// </summary>
	public override void ToastStart() {
		
		if (queue.Count > 0) {
			T detailsData = queue [0];
			SetDetails (detailsData);
			queue.RemoveAt (0);
		}
	}

	/// <summary>
	/// Drops pending entries but leaves the current content in place.
	/// </summary>
	public void ClearEntries() {
		queue.Clear ();
	}

	protected abstract void SetDetails( T detailsData );
}
