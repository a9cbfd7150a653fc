// Part of the stand-in for the Unity engine: the rectangle layout of a UI object (anchors, pivot,
// size) over the Transform. Every game object of the stand-in has one as its transform.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { Keep(() => m_AnchorMin = value); } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Keep(() => m_AnchorMax = value); } }
		public Vector2 pivot { get { return m_Pivot; } set { Keep(() => m_Pivot = value); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { Keep(() => m_SizeDelta = value); } }

		// anchoredPosition stays as it was when the anchors move; a change of size is told to the
		// object's behaviours (OnRectTransformDimensionsChange), as Unity does
		void Keep(System.Action change)
		{
			Vector2 a = anchoredPosition;
			Vector2 size = rect.size;
			change();
			anchoredPosition = a;
			if (rect.size != size)
				Engine.DimensionsChanged(gameObject);
		}

		Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;
		Vector2 AnchorReference
		{
			get
			{
				if (!(parent is RectTransform p))
					return Vector2.zero;
				Rect pr = p.rect;
				Vector2 a = new Vector2(m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x, m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta + Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get { Vector3 l = localPosition; return new Vector2(l.x, l.y) - AnchorReference; }
			set { Vector2 p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, m_Pivot);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 d = m_SizeDelta;
			d[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
			sizeDelta = d;
		}

		/// <summary>
		/// Private in this stub, while Unity's RectTransform.GetLocalCorners is public, so callers
		/// outside the class can only get the world corners.
		/// </summary>
		void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}
}
