/*
 * A Unity UI callout panel that sits on one side of a point with an arrow toward it, tints its
 * frame by purpose, shifts back inside the screen, and hides itself after a timeout or on any
 * touch. On first activation OnEnable runs before Start, so the timer and the edge check begin
 * before Start sets padding, pivot and the visible arrow, then caps the layout size and colors the
 * frame. The edge check waits one frame when alignment has not happened yet. Every close path ends
 * in deactivating the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LitePanel : MonoBehaviour
{
	/// <summary>
	/// A component of zero or less leaves that preferred size of the LayoutElement unchanged.
	/// </summary>
	public Vector2 maxDimensions;
	public Style panelStyle;
	public Intention panelIntention;
	public Text contents;
	public Image upArrow;
	public Image downArrow;
	public Image leftArrow;
	public Image rightArrow;
	public Image[] borders;
	/// <summary>
	/// Seconds from each enable until the panel deactivates itself.
	/// </summary>
	public float autoCloseTime = 3.0f;

	[System.Serializable]
	public enum Style
	{
		FloatAbove,
		FloatBelow,
		FloatLeft,
		FloatRight
	}

	[System.Serializable]
	public enum Intention
	{
		Information,
		Error,
		Warning,
		Success
	}

	enum EdgeType
	{
		Top,
		Bottom,
		Left,
		Right
	}

	/// <summary>
	/// Set by AlignPanel; tells CheckForScreenEdges whether it must wait a frame for Start's layout
	/// first.
	/// </summary>
	bool panelAligned;
	Color informationColor = TextUtils.friendlyColor;
	Color errorColor = TextUtils.redOrangeColor;
	Color warningColor = TextUtils.orangeColor;
	Color successColor = TextUtils.successColor;

	void Start()
	{
		AlignPanel ();
		ApplyMaxDimensions ();
		ColorBorders ();
	}

	void Update()
	{
		if (gameObject.activeSelf)
			HandleSelection ();
	}

	void OnEnable()
	{
		// Started by name so StopCoroutine can cancel them by the same string.
		StartCoroutine ("CoroutineClose");
		StartCoroutine ("CheckForScreenEdges");
	}

	void OnDisable()
	{
		StopCoroutine ("CoroutineClose");
		CloseOnClick ();
	}

	/// <summary>
	/// An intention outside the switch leaves the color white. Entries of borders must be non-null,
	/// while each arrow may be missing.
	/// </summary>
	void ColorBorders()
	{
		Color panelColor = Color.white;

		switch (panelIntention) {
		case Intention.Error:
			panelColor = errorColor;
			break;
		case Intention.Information:
			panelColor = informationColor;
			break;
		case Intention.Success:
			panelColor = successColor;
			break;
		case Intention.Warning:
			panelColor = warningColor;
			break;
		}

		foreach (Image image in borders)
			image.color = panelColor;

		if (upArrow != null)
			upArrow.color = panelColor;
		if (downArrow != null)
			downArrow.color = panelColor;
		if (leftArrow != null)
			leftArrow.color = panelColor;
		if (rightArrow != null)
			rightArrow.color = panelColor;
	}

	/// <summary>
	/// Needs a LayoutElement on the same object or the first assignment throws.
	/// </summary>
	void ApplyMaxDimensions()
	{
		LayoutElement layout = gameObject.GetComponent<LayoutElement> ();

		if (maxDimensions.x > 0)
			layout.preferredWidth = maxDimensions.x;
		if (maxDimensions.y > 0)
			layout.preferredHeight = maxDimensions.y;
	}

	/// <summary>
	/// Puts the style's arrow at the panel position, with a fixed sideways offset for the left and
	/// right styles.
	/// </summary>
	void ResetArrowPosition()
	{
		switch (panelStyle) {
		case Style.FloatAbove:
			downArrow.gameObject.transform.position = gameObject.transform.position;
			break;
		case Style.FloatBelow:
			upArrow.gameObject.transform.position = gameObject.transform.position;
			break;
		case Style.FloatLeft:
			Vector3 arrowPosition = gameObject.transform.position;
			arrowPosition.x -= 11;
			rightArrow.gameObject.transform.position = arrowPosition;
			break;
		case Style.FloatRight:
			Vector3 leftArrowPosition = gameObject.transform.position;
			leftArrowPosition.x += 10;
			leftArrow.gameObject.transform.position = leftArrowPosition;
			break;
		}
	}

	/// <summary>
	/// Pads the arrow side by 20 to make room for the arrow and moves the pivot to that edge, e.g.
	/// FloatAbove pins the bottom center so the panel extends upward.
	/// </summary>
	void AlignPanel()
	{
		VerticalLayoutGroup verticalGroup = gameObject.GetComponent<VerticalLayoutGroup> ();
		RectTransform rect = gameObject.GetComponent<RectTransform> ();

		switch (panelStyle) {
		case Style.FloatAbove:
			verticalGroup.padding.bottom = 20;
			MovePivot(rect.pivot, new Vector2(0.5f, 0.0f));
			downArrow.gameObject.SetActive (true);
			break;
		case Style.FloatBelow:
			verticalGroup.padding.top = 20;
			MovePivot(rect.pivot, new Vector2(0.5f, 1.0f));
			upArrow.gameObject.SetActive (true);
			break;
		case Style.FloatLeft:
			verticalGroup.padding.right = 20;
			MovePivot(rect.pivot, new Vector2(1.0f, 0.5f));
			rightArrow.gameObject.SetActive (true);
			break;
		case Style.FloatRight:
			verticalGroup.padding.left = 20;
			MovePivot(rect.pivot, new Vector2(0.0f, 0.5f));
			leftArrow.gameObject.SetActive (true);
			break;
		}

		panelAligned = true;
	}

	/// <summary>
	/// Changing only the pivot would move the rect, so anchoredPosition is shifted by the pivot
	/// change times sizeDelta. Example: size 200x100, pivot (0.5,0.5) to (0.5,0) gives shift
	/// (0,-0.5) and posDelta (0,-50), keeping the box where it was.
	/// </summary>
	void MovePivot(Vector2 oldPosition, Vector2 newPosition)
	{
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

		rectTransform.pivot = newPosition;

		Vector2 shift = newPosition - oldPosition;
		Vector2 posDelta = new Vector2(
			shift.x * gameObject.GetComponent<RectTransform>().sizeDelta.x,
			shift.y * gameObject.GetComponent<RectTransform>().sizeDelta.y);

		rectTransform.anchoredPosition += posDelta;
	}

	/// <summary>
	/// Runs once per enable, comparing world corners directly with the 0 to Screen.width and 0 to
	/// Screen.height rectangle.
	/// </summary>
	IEnumerator CheckForScreenEdges()
	{
		if (panelAligned == false)
			yield return new WaitForEndOfFrame ();

		Rect screenRect = new Rect (0, 0, Screen.width, Screen.height);

		// Get an array of the four corners of the object.
		Vector3[] objectCorners = new Vector3[4];

		RectTransform objectRectTransform = gameObject.GetComponent<RectTransform>();
		objectRectTransform.GetWorldCorners(objectCorners);

		// Only the first corner found outside is corrected before the loop breaks. Its axes are
		// tested separately, so a corner past two edges gets both corrections.
		foreach (Vector3 corner in objectCorners)
		{  
			// If any corner of the object are out of bounds, update the panel position by left, right, top and bottom border independently.
			if (screenRect.Contains (corner) == false) {
				
				if (corner.x < screenRect.xMin) 
					UpdatePanelPosition (screenRect, corner, EdgeType.Left);

				if (corner.x > screenRect.xMax) 
					UpdatePanelPosition (screenRect, corner, EdgeType.Right);

				if (corner.y < screenRect.yMin)
					UpdatePanelPosition (screenRect, corner, EdgeType.Bottom);

				if (corner.y > screenRect.yMax)
					UpdatePanelPosition (screenRect, corner, EdgeType.Top);
				
				break;
			}
		}
	}

	/// <summary>
	/// Moves the panel so the offending corner ends 20 units inside the edge, and moves the arrows
	/// on that axis the opposite way so they keep their world position. Edges parallel to the
	/// arrow's side are ignored for that style.
	/// </summary>
	void UpdatePanelPosition(Rect screenRect, Vector3 corner, EdgeType edgeType)
	{
		float xDist = 0;
		Vector3 newPosition = Vector3.zero;

		switch (edgeType) {
		case EdgeType.Bottom:
			if (panelStyle == Style.FloatAbove || panelStyle == Style.FloatBelow) {
				return;
			}

			xDist = (corner.y - screenRect.yMin) - 20;
			xDist *= -1;

			newPosition = gameObject.transform.position;
			newPosition.y += xDist;

			gameObject.transform.position = newPosition;

			if (leftArrow != null) {
				newPosition = leftArrow.transform.position;
				newPosition.y -= xDist;

				leftArrow.transform.position = newPosition;
			}

			if (rightArrow != null) {
				newPosition = rightArrow.transform.position;
				newPosition.y -= xDist;

				rightArrow.transform.position = newPosition;
			}

			break;
		case EdgeType.Top:
			if (panelStyle == Style.FloatAbove || panelStyle == Style.FloatBelow) {
				return;
			}

			// Example: corner.y 1100 with yMax 1080 gives 40, so the panel drops 40 and the corner
			// lands at 1060.
			xDist = (corner.y - screenRect.yMax) + 20;

			newPosition = gameObject.transform.position;
			newPosition.y -= xDist;

			gameObject.transform.position = newPosition;

			if (leftArrow != null) {
				newPosition = leftArrow.transform.position;
				newPosition.y += xDist;

				leftArrow.transform.position = newPosition;
			}

			if (rightArrow != null) {
				newPosition = rightArrow.transform.position;
				newPosition.y += xDist;

				rightArrow.transform.position = newPosition;
			}

			break;
		case EdgeType.Left:
			if (panelStyle == Style.FloatLeft || panelStyle == Style.FloatRight) {
				return;
			}

			// Example: corner.x -30 with xMin 0 gives -50, negated to 50, so the panel moves right
			// 50 and the corner lands at 20.
			xDist = (corner.x - screenRect.xMin) - 20;
			xDist *= -1;

			newPosition = gameObject.transform.position;
			newPosition.x += xDist;

			gameObject.transform.position = newPosition;

			if (upArrow != null) {
				newPosition = upArrow.transform.position;
				newPosition.x -= xDist;

				upArrow.transform.position = newPosition;
			}

			if (downArrow != null) {
				newPosition = downArrow.transform.position;
				newPosition.x -= xDist;

				downArrow.transform.position = newPosition;
			}

			break;
		case EdgeType.Right:
			if (panelStyle == Style.FloatLeft || panelStyle == Style.FloatRight) {
				return;
			}

			xDist = (corner.x - screenRect.xMax) + 20;

			newPosition = gameObject.transform.position;
			newPosition.x -= xDist;

			gameObject.transform.position = newPosition;

			if (upArrow != null) {
				newPosition = upArrow.transform.position;
				newPosition.x += xDist;

				upArrow.transform.position = newPosition;
			}

			if (downArrow != null) {
				newPosition = downArrow.transform.position;
				newPosition.x += xDist;

				downArrow.transform.position = newPosition;
			}

			break;
		}
	}

	/// <summary>
	/// Public hook for a close button; deactivating triggers OnDisable, which stops the timer.
	/// </summary>
	public void OnCloseButtonClick() 
	{
		gameObject.SetActive (false);
	}

	void HandleSelection()
	{
		HandleTouchSelection ();
	}

	/// <summary>
	/// A touch starting anywhere on screen closes the panel; only the first touch is read.
	/// </summary>
	void HandleTouchSelection()
	{
		if (Input.touchCount == 0)
			return;

		if (Input.GetTouch (0).phase == TouchPhase.Began) 
			CloseOnClick ();
	}

	void HandleMouseSelection()
	{
		if (Input.GetButtonDown (SelectionController.FireButton)) 
			CloseOnClick ();
	}


	/// <summary>
	/// One-shot timer restarted on every enable; stopping it in OnDisable keeps an early close from
	/// firing it later.
	/// </summary>
	IEnumerator CoroutineClose()
	{
		yield return new WaitForSeconds (autoCloseTime);

		CloseOnClick ();
	}

	void CloseOnClick()
	{
		gameObject.SetActive (false);
	}
}
