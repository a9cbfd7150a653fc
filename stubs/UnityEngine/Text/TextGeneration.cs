// Part of the stand-in for the Unity engine: the text types under the UI. No font is rendered: the
// text generator estimates a text's size from its length, font size and line spacing.
using System;

namespace UnityEngine
{
	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow
	}

	public struct TextGenerationSettings
	{
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing;
		public FontStyle fontStyle;
		public TextAnchor textAnchor;
		public HorizontalWrapMode horizontalOverflow;
		public int resizeTextMinSize;
		public int resizeTextMaxSize;
		public Vector2 generationExtents;
	}

	public sealed class TextGenerator
	{
		// average glyph width and line height, as parts of the font size
		internal const float GlyphWidth = 0.5f;
		const float LineHeight = 1.15f;

		public int fontSizeUsedForBestFit { get; private set; }

		static int Size(TextGenerationSettings s) => s.fontSize > 0 ? s.fontSize : 14;

		public float GetPreferredWidth(string str, TextGenerationSettings settings)
		{
			float widest = 0f;
			foreach (string line in (str ?? "").Split('\n'))
				widest = Math.Max(widest, line.Length * Size(settings) * GlyphWidth);
			return widest;
		}

		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			float width = settings.generationExtents.x;
			float lineWidth = Size(settings) * GlyphWidth;
			int lines = 0;
			foreach (string line in (str ?? "").Split('\n'))
				lines += settings.horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f
					? Math.Max(1, (int)Math.Ceiling(line.Length * lineWidth / width))
					: 1;
			float spacing = settings.lineSpacing > 0f ? settings.lineSpacing : 1f;
			return lines * Size(settings) * LineHeight * spacing;
		}

		// lays the text out in its extents: the font size used is the largest (within the best-fit
		// range) at which the text fits
		public bool Populate(string str, TextGenerationSettings settings)
		{
			int size = Size(settings);
			if (settings.resizeTextMaxSize > 0)
			{
				size = settings.resizeTextMaxSize;
				while (size > Math.Max(1, settings.resizeTextMinSize))
				{
					settings.fontSize = size;
					if ((settings.generationExtents.y <= 0f || GetPreferredHeight(str, settings) <= settings.generationExtents.y)
						&& (settings.horizontalOverflow == HorizontalWrapMode.Wrap || settings.generationExtents.x <= 0f
							|| GetPreferredWidth(str, settings) <= settings.generationExtents.x))
						break;
					size--;
				}
			}
			fontSizeUsedForBestFit = size;
			return true;
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}

	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal => left + right;
		public int vertical => top + bottom;
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	// no on-screen keyboard opens here: one that code holds is never done
	public sealed class TouchScreenKeyboard
	{
		public bool done => false;
		public bool wasCanceled => false;
	}
}
