// Part of the stand-in for the Unity engine: the base of the UI graphics; they keep their state and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Material m_Material;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		// Without its own material a graphic uses the canvas's shared default one, as in Unity.
		public virtual Material material { get { return m_Material != null ? m_Material : Canvas.GetDefaultCanvasMaterial(); } set { m_Material = value; } }

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			return isActiveAndEnabled;
		}

		// Nothing is drawn: there is no mesh to rebuild.
		public virtual void SetVerticesDirty() { }

		// The plain mesh of a graphic is the quad of its rect.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform != null ? rectTransform.rect : new Rect();
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
