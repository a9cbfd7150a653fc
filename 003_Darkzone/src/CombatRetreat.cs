/*
 * A Unity component that only exposes an arrow pivot transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatRetreat : MonoBehaviour {
	public Transform arrowPivot;
}
