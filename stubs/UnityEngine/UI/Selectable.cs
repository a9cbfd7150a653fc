// Part of the stand-in for the Unity engine: the base of the UI controls, and Button.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock block = new ColorBlock();
				block.normalColor = new Color32(255, 255, 255, 255);
				block.highlightedColor = new Color32(245, 245, 245, 255);
				block.pressedColor = new Color32(200, 200, 200, 255);
				block.disabledColor = new Color32(200, 200, 200, 128);
				return block;
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] private Graphic m_TargetGraphic;
		[SerializeField] private bool m_Interactable = true;

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public Image image { get { return TargetGraphic as Image; } }

		// As a prefab's control has it (set when it was made, awake or not), the target is the image on
		// its own object, else its other graphic, else a new image.
		Graphic TargetGraphic
		{
			get
			{
				if (m_TargetGraphic == null && gameObject != null)
					m_TargetGraphic = GetComponent<Image>() ?? GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
				return m_TargetGraphic;
			}
		}

		protected override void Awake() => _ = TargetGraphic;

		// A canvas group above the control that is not interactable blocks it, up to one that ignores its parents.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled)
						continue;
					if (!group.interactable)
						return false;
					if (group.ignoreParentGroups)
						return true;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}
	}
}
