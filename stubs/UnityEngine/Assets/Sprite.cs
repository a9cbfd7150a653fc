// Part of the stand-in for the Unity engine: a sprite, a rectangle of a texture. Art is not
// loaded: a sprite from a prefab or Resources is a blank placeholder.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect = new Rect(0f, 0f, 2f, 2f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		float m_PixelsPerUnit = 100f;

		internal Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };

		public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D((int)m_Rect.width, (int)m_Rect.height));
		public Rect rect => m_Rect;
		public Vector2 pivot => new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height);
		public float pixelsPerUnit => m_PixelsPerUnit;
		public Vector4 border => Vector4.zero;

		// the mesh of a full-rect sprite: its four corners (in units, around the pivot) as two triangles
		public Vector2[] vertices
		{
			get
			{
				Bounds b = bounds;
				return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y) };
			}
		}
		public Vector2[] uv => new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
		public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 3, 0 };
		public Bounds bounds
		{
			get
			{
				Vector2 size = m_Rect.size / m_PixelsPerUnit;
				Vector2 center = Vector2.Scale(Vector2.one * 0.5f - m_Pivot, size);
				return new Bounds(center, size);
			}
		}
	}
}
