// Part of the stand-in for the Unity engine: dropdowns keep their options and value; the caption shows the chosen option.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's dropdown, this one has no list to show: its value changes only through the
	/// value property or ClearOptions.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] private string m_Text;
			[SerializeField] private Sprite m_Image;

			public OptionData() { }

			public OptionData(string text)
			{
				m_Text = text;
			}

			public string text { get { return m_Text; } set { m_Text = value; } }

			public Sprite image { get { return m_Image; } set { m_Image = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] private Text m_CaptionText;
		[SerializeField] private Image m_CaptionImage;
		[SerializeField] private int m_Value;
		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

		public Text captionText { get { return m_CaptionText; } }

		public Image captionImage { get { return m_CaptionImage; } }

		public List<OptionData> options { get { return m_Options; } }

		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// The value stays within the options; a change shows in the caption and raises onValueChanged.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || m_Options.Count == 0)
					return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			OptionData data = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : new OptionData();
			if (m_CaptionText != null)
				m_CaptionText.text = data.text ?? string.Empty;
			if (m_CaptionImage != null)
			{
				m_CaptionImage.sprite = data.image;
				m_CaptionImage.enabled = data.image != null;
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			m_Options.AddRange(options);
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}
	}
}
