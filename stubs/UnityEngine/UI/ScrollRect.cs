// Part of the stand-in for the Unity engine: scroll views keep their content and scroll position; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private Scrollbar m_VerticalScrollbar;
		private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }

		// (0, 1) is the left and top of the content, where a scroll view starts.
		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }

		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition.x = value; } }

		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition.y = value; } }
	}
}
