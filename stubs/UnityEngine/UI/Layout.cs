// Part of the stand-in for the Unity engine: layout components keep their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		float preferredWidth { get; }
		float preferredHeight { get; }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		[SerializeField] private bool m_IgnoreLayout;
		[SerializeField] private float m_MinWidth = -1f;
		[SerializeField] private float m_MinHeight = -1f;
		[SerializeField] private float m_PreferredWidth = -1f;
		[SerializeField] private float m_PreferredHeight = -1f;

		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] protected Vector2 m_Spacing = Vector2.zero;

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}

	public class AspectRatioFitter : UIBehaviour
	{
		[SerializeField] private float m_AspectRatio = 1f;

		public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] protected float m_MatchWidthOrHeight;

		/// <summary>
		/// A zero part is stored as given here, while Unity's setter moves each zero part to a tiny
		/// nonzero value.
		/// </summary>
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }

		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}

	/// <summary>
	/// Clips nothing here, while in Unity it hides the parts of child graphics outside its rect.
	/// </summary>
	public class RectMask2D : UIBehaviour { }
}
