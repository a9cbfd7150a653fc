using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A vertical scroll view that knows which of its content's rows are in view. The rows stand top to
/// bottom, each as high as its LayoutElement's minimum height (else its rect). When an update is
/// requested, or the view has scrolled, the rows that came into view raise onContentEnter, those
/// that left it onContentExit, and onRequestedUpdate follows a requested update.
/// </summary>
public class VisibilityScrollRect : ScrollRect
{
	[Serializable]
	public class ContentEvent : UnityEvent<GameObject> { }

	public ContentEvent onContentEnter = new ContentEvent();
	public ContentEvent onContentExit = new ContentEvent();
	public UnityEvent onRequestedUpdate = new UnityEvent();

	private readonly List<Transform> visibleContents = new List<Transform>();
	private bool updateRequested;
	private float lastPosition = float.NaN;

	public int VisibleContentCount
	{
		get { return visibleContents.Count; }
	}

	/// <summary>
	/// The content's child index of the index-th row in view, counted from the top.
	/// </summary>
	public int GetVisibleContentIndex(int index)
	{
		return visibleContents[index].GetSiblingIndex();
	}

	public VisibilityScrollResetRoutine ResetVertical(float verticalPosition)
	{
		VisibilityScrollResetRoutine routine = new VisibilityScrollResetRoutine(this, verticalPosition);
		routine.Start();
		return routine;
	}

	public void RequestVisibleContentUpdate()
	{
		updateRequested = true;
	}

	/// <summary>
	/// Takes the row out of the content without raising onContentExit.
	/// </summary>
	public void RemoveContentChild(GameObject child)
	{
		visibleContents.Remove(child.transform);
		if (content != null && child.transform.parent == content)
		{
			child.transform.SetParent(null, false);
		}
	}

	/// <summary>
	/// Forgets the rows in view without raising onContentExit: the next update finds them anew.
	/// </summary>
	public void ClearVisibleContents()
	{
		visibleContents.Clear();
	}

	public void LateUpdate()
	{
		bool requested = updateRequested;
		// a row in view that left the content (swapped or freed) makes the view change too
		if (!requested && verticalNormalizedPosition == lastPosition && !visibleContents.Exists(row => row == null || row.parent != content))
		{
			return;
		}
		updateRequested = false;
		lastPosition = verticalNormalizedPosition;
		UpdateVisibleContents();
		if (requested)
		{
			onRequestedUpdate.Invoke();
		}
	}

	private void UpdateVisibleContents()
	{
		List<Transform> nowVisible = new List<Transform>();
		if (content != null)
		{
			float contentHeight = 0f;
			for (int i = 0; i < content.childCount; i++)
			{
				contentHeight += GetRowHeight(content.GetChild(i));
			}
			float viewHeight = ((RectTransform)transform).rect.height;
			float top = (1f - verticalNormalizedPosition) * Mathf.Max(0f, contentHeight - viewHeight);
			float bottom = top + viewHeight;
			float rowTop = 0f;
			for (int i = 0; i < content.childCount; i++)
			{
				Transform row = content.GetChild(i);
				float rowBottom = rowTop + GetRowHeight(row);
				if (row.gameObject.activeSelf && rowBottom > top && rowTop < bottom)
				{
					nowVisible.Add(row);
				}
				rowTop = rowBottom;
			}
		}

		List<Transform> left = visibleContents.FindAll(row => !nowVisible.Contains(row));
		List<Transform> entered = nowVisible.FindAll(row => !visibleContents.Contains(row));
		visibleContents.Clear();
		visibleContents.AddRange(nowVisible);
		foreach (Transform row in left)
		{
			onContentExit.Invoke(row.gameObject);
		}
		foreach (Transform row in entered)
		{
			onContentEnter.Invoke(row.gameObject);
		}
	}

	private static float GetRowHeight(Transform row)
	{
		if (!row.gameObject.activeSelf)
		{
			return 0f;
		}
		LayoutElement layoutElement = row.GetComponent<LayoutElement>();
		if (layoutElement != null && layoutElement.minHeight >= 0f)
		{
			return layoutElement.minHeight;
		}
		RectTransform rectTransform = row as RectTransform;
		return rectTransform != null ? rectTransform.rect.height : 0f;
	}
}
