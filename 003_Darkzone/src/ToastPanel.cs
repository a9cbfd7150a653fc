/*
 * Base for every toast that ToastAreaPanel shows. ToastAreaPanel calls ToastStart before
 * activating the toast and ToastEnd after its display time.
 */
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using System.Runtime.CompilerServices;

public abstract class ToastPanel : MonoBehaviour {

	public abstract RectTransform RectTransform { get; }
	public abstract CanvasGroup CanvasGroup { get; }
	public abstract bool IsActionResponse { get; }

	public abstract void ToastStart();
	public virtual void ToastEnd() {}
}
