// Part of the stand-in for the Unity engine: UI images keep their sprite, texture and fill; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;
		private Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }

		public Type type { get { return m_Type; } set { m_Type = value; } }

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// The rect takes the size of the sprite in pixels.
		public void SetNativeSize()
		{
			Sprite s = overrideSprite;
			RectTransform rt = rectTransform;
			if (s == null || rt == null)
				return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}
}
