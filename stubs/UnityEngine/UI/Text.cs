// Part of the stand-in for the Unity engine: UI text keeps its string and settings; its size is an estimate from them.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private Font m_Font;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		[SerializeField] private int m_ResizeTextMinSize = 10;
		[SerializeField] private int m_ResizeTextMaxSize = 40;
		[SerializeField] private float m_LineSpacing = 1f;
		private TextGenerator m_TextCache;
		private TextGenerator m_LayoutCache;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

		public Font font { get { return m_Font; } set { m_Font = value; } }

		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }

		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

		public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }

		public int resizeTextMinSize { get { return m_ResizeTextMinSize; } set { m_ResizeTextMinSize = value; } }

		public int resizeTextMaxSize { get { return m_ResizeTextMaxSize; } set { m_ResizeTextMaxSize = value; } }

		// Nothing lays the text out between frames here, so it is laid out in its rect when read.
		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (m_TextCache == null)
					m_TextCache = new TextGenerator();
				m_TextCache.Populate(m_Text, GetGenerationSettings(rectTransform != null ? rectTransform.rect.size : Vector2.zero));
				return m_TextCache;
			}
		}

		// The sizes come from the text generator's measure of the string with these settings.
		public virtual float preferredWidth
		{
			// Both preferred sizes are the generator's measure as it comes back; Unity divides
			// them by pixelsPerUnit, so they differ whenever that is not 1.
			get { return LayoutGenerator.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); }
		}

		public virtual float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				return LayoutGenerator.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(width, 0f)));
			}
		}

		private TextGenerator LayoutGenerator { get { return m_LayoutCache ?? (m_LayoutCache = new TextGenerator()); } }

		/// <summary>
		/// Unity also fills in the pivot, scale factor, rich text, best fit and vertical overflow
		/// settings; this stub leaves those unset.
		/// </summary>
		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			TextGenerationSettings settings = new TextGenerationSettings();
			settings.generationExtents = extents;
			settings.font = m_Font;
			settings.fontSize = m_FontSize;
			settings.fontStyle = m_FontStyle;
			settings.textAnchor = m_Alignment;
			settings.lineSpacing = m_LineSpacing;
			settings.horizontalOverflow = m_HorizontalOverflow;
			settings.resizeTextMinSize = m_ResizeTextMinSize;
			settings.resizeTextMaxSize = m_ResizeTextMaxSize;
			settings.color = color;
			return settings;
		}
	}
}
