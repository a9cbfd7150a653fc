// Part of the stand-in for the Unity engine: toggles and their groups; setting isOn raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		// Not left to the editor wiring: a toggle is in a group only when the game puts it in one.
		private ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private bool m_IsOn;

		public bool isOn { get { return m_IsOn; } set { Set(value); } }

		public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }

		private void Set(bool value)
		{
			if (m_IsOn == value)
				return;
			m_IsOn = value;
			// In a group that may not be all off, the last toggle on stays on.
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			onValueChanged.Invoke(m_IsOn);
		}

		private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			if (setMemberValue)
				m_Group = newGroup;
			if (newGroup != null && IsActive())
				newGroup.RegisterToggle(this);
			if (newGroup != null && isOn && IsActive())
				newGroup.NotifyToggleOn(this);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } }

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		// Turns the group's other toggles off.
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_Toggles.ToArray())
			{
				if (other != toggle)
					other.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return m_Toggles.Exists(t => t.isOn);
		}
	}
}
