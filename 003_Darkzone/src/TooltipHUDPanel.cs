/*
 * Receives pointer enter and exit events from the Unity event system on its object. Both handlers
 * are empty, so hovering changes nothing, including the tooltip object.
 */
#region ---USINGS---
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine.EventSystems;

using MeltaTro.UI;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Utils;
#endregion
public class TooltipHUDPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public GameObject tooltip;
	
	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}
}
