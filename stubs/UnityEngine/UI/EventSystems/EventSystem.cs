// Part of the stand-in for the Unity engine: the event system; nothing is drawn, so no pointer is over the UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		// Every UI scene holds an event system; scenes are not made here, so the first use makes it.
		public static EventSystem current
		{
			get
			{
				if (s_EventSystems.Count == 0)
					new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public bool alreadySelecting { get { return m_SelectionGuard; } }

		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_SelectionGuard)
				return;
			m_SelectionGuard = true;
			m_CurrentSelected = selected;
			m_SelectionGuard = false;
		}

		public bool IsPointerOverGameObject()
		{
			return IsPointerOverGameObject(-1);
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			s_EventSystems.Add(this);
		}

		protected override void OnDisable()
		{
			s_EventSystems.Remove(this);
			base.OnDisable();
		}
	}
}
