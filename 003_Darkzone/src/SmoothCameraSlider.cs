/*
 * Moves this object around the corners of a horizontal rectangle forever, keeping its own height
 * and switching to a random other corner whenever it arrives. The heading turns gradually toward
 * each corner, so paths curve instead of snapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothCameraSlider : MonoBehaviour {
	/// <summary>
	/// Starts as NE, the enum's first value.
	/// </summary>
	TargetCorner targetCorner;

	public float slideSpeed = 50f;
	public float turnSpeed = .05f;
	Vector3 currentHeading = Vector3.forward;

	/// <summary>
	/// Read on the XZ plane, so Rect y becomes world z. For example, x runs from -1000 to -500 and
	/// z from 14000 to 14500.
	/// </summary>
	public Rect slideRect = new Rect(-1000, 14000, 500, 500);

	// Update is called once per frame
	void Update () {
		switch(targetCorner) {
			case TargetCorner.NE:
			// MoveTowards returns false on arrival, which triggers choosing the next corner.
			if(!MoveTowards(new Vector3(slideRect.xMax, transform.position.y, slideRect.yMax))) {
				targetCorner = SetRandomTargetCorner(TargetCorner.NE);
			}
			break;
			case TargetCorner.SE:
			if(!MoveTowards(new Vector3(slideRect.xMax, transform.position.y, slideRect.yMin))) {
			targetCorner = SetRandomTargetCorner(TargetCorner.SE);
			}
			break;
			case TargetCorner.SW:
			if(!MoveTowards(new Vector3(slideRect.xMin, transform.position.y, slideRect.yMin))) {
				targetCorner = SetRandomTargetCorner(TargetCorner.SW);
			}
			break;
			case TargetCorner.NW:
			if(!MoveTowards(new Vector3(slideRect.xMin, transform.position.y, slideRect.yMax))) {
				targetCorner = SetRandomTargetCorner(TargetCorner.NW);
			}
			break;
		}


	
	}

	bool MoveTowards(Vector3 targetPosition) {
		Vector3 targetHeading = Vector3.Normalize(targetPosition - transform.position);
		// The heading turns at most turnSpeed per second toward the target direction, so at 0.05 a
		// reversal takes many seconds.
		currentHeading = Vector3.MoveTowards(currentHeading, targetHeading, turnSpeed * Time.deltaTime);
		// When the corner is within one frame's step, the object does not move and false is
		// returned.
		if(Vector3.Distance(transform.position, targetPosition) > slideSpeed * Time.deltaTime) {
			transform.position += currentHeading * (slideSpeed * Time.deltaTime);
			return true;
		}
		return false;
	}

	TargetCorner SetRandomTargetCorner(TargetCorner currentCorner) {
		List<TargetCorner> allCorners = new List<TargetCorner>{TargetCorner.NE, TargetCorner.NW, TargetCorner.SE, TargetCorner.SW};
		List<TargetCorner> otherCorners = new List<TargetCorner>();
		foreach(TargetCorner corner in allCorners) {
			if(corner != currentCorner) {
				otherCorners.Add(corner);
			}
		}
		// Three corners remain after excluding the current one, and the integer Random.Range upper
		// bound is exclusive, giving index 0 to 2.
		TargetCorner nextCorner = otherCorners[Random.Range(0, otherCorners.Count)];
		return nextCorner;
	}

	enum TargetCorner {
		NE,
		SE,
		SW,
		NW
	}

}
