/*
 * An empty Unity component with no fields or behavior of its own.
 */
using UnityEngine;

public class CombatDetectedController : MonoBehaviour {
}
