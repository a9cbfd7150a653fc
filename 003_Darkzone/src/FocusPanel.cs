/*
 * Brings this panel in front of its siblings on any pointer press by moving it to the last sibling
 * slot, which is drawn on top.
 */
using UnityEngine;
using UnityEngine.EventSystems; 

public class FocusPanel : MonoBehaviour, IPointerDownHandler {

	private RectTransform panel;

	void Awake() {
		panel = gameObject.GetComponent<RectTransform>();
	}

	public void OnPointerDown(PointerEventData data) {
		this.panel.SetAsLastSibling();
	}
}
