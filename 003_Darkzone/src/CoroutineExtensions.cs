/*
 * Stops a coroutine on the behaviour that owns it and returns null, so callers can clear the
 * handle in one assignment.
 */
using UnityEngine;

public static class CoroutineExtensions 
{
	public static Coroutine Die(this Coroutine coroutine, MonoBehaviour behaviour)
	{
		if (behaviour == null) {
			throw new System.NullReferenceException("MonoBehaviour passed to Die() was null!");
		}

		if (coroutine != null) {
			behaviour.StopCoroutine(coroutine);
		}

		return null;
	}
}
