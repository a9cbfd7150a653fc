// Part of the stand-in for the Unity engine: input fields keep their text; a changed text raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		protected TouchScreenKeyboard m_Keyboard;
		[SerializeField] protected Text m_TextComponent;
		[SerializeField] private TouchScreenKeyboardType m_KeyboardType;
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] protected string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? string.Empty;
				if (m_Text == value)
					return;
				// The text is kept as given, while Unity's setter also drops characters its
				// validation rejects and cuts the text to the character limit.
				m_Text = value;
				UpdateLabel();
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		public Text textComponent { get { return m_TextComponent; } }

		public TouchScreenKeyboardType keyboardType { get { return m_KeyboardType; } set { m_KeyboardType = value; } }

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// The text component shows the text.
		protected void UpdateLabel()
		{
			if (m_TextComponent != null)
				m_TextComponent.text = m_Text;
		}
	}
}
