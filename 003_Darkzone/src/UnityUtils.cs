using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared helpers for making and clearing UI objects, progress values, the game restart and
/// cached yield instructions for coroutines.
/// </summary>
public static class UnityUtils
{
	/// <summary>
	/// The first scene of the game: the loading scene, which starts a new session.
	/// </summary>
	public const string LoginSceneName = "Login Scene";

	public static readonly WaitForEndOfFrame WaitEndOfFrame = new WaitForEndOfFrame();
	public static readonly WaitForSeconds WaitPointOneSecond = new WaitForSeconds(0.1f);
	public static readonly WaitForSeconds WaitPointTwoSecond = new WaitForSeconds(0.2f);
	public static readonly WaitForSeconds WaitHalfSecond = new WaitForSeconds(0.5f);
	public static readonly WaitForSeconds WaitOneSecond = new WaitForSeconds(1f);
	public static readonly WaitForSeconds WaitOneMinute = new WaitForSeconds(60f);
	public static readonly WaitForSeconds WaitOneHour = new WaitForSeconds(3600f);

	/// <summary>
	/// A copy of original under parent, keeping the prefab's local position and rotation.
	/// </summary>
	public static T Instantiate<T>(T original, Transform parent) where T : Object
	{
		return Object.Instantiate(original, parent, false);
	}

	public static T Instantiate<T>(T original, GameObject parent) where T : Object
	{
		return Instantiate(original, parent != null ? parent.transform : null);
	}

	/// <summary>
	/// A copy of prefab under parent at the prefab's own size and name (without "(Clone)").
	/// </summary>
	public static T InstantiateFromPrefab<T>(T prefab, Transform parent) where T : Object
	{
		T instance = Instantiate(prefab, parent);
		instance.name = prefab.name;
		GameObject instanceObject = GetGameObject(instance);
		if (instanceObject != null)
		{
			instanceObject.transform.localScale = Vector3.one;
		}
		return instance;
	}

	public static T InstantiateFromPrefab<T>(T prefab, GameObject parent) where T : Object
	{
		return InstantiateFromPrefab(prefab, parent != null ? parent.transform : null);
	}

	/// <summary>
	/// A UI copy of prefab under parent: flat (z = 0), unrotated, scaled by scale.
	/// </summary>
	public static GameObject Instantiate2D(GameObject prefab, GameObject parent, Vector3 scale)
	{
		GameObject instance = InstantiateFromPrefab(prefab, parent);
		Place2D(instance, scale);
		return instance;
	}

	public static GameObject Instantiate2D(GameObject prefab, GameObject parent)
	{
		return Instantiate2D(prefab, parent, Vector3.one);
	}

	public static GameObject Instantiate2D(GameObject prefab, Transform parent)
	{
		return Instantiate2D(prefab, parent != null ? parent.gameObject : null, Vector3.one);
	}

	/// <summary>
	/// Moves child under parent the way Instantiate2D places a new object.
	/// </summary>
	public static void Reparent(GameObject child, GameObject parent, Vector3 scale)
	{
		child.transform.SetParent(parent != null ? parent.transform : null, false);
		Place2D(child, scale);
	}

	public static void Reparent(GameObject child, GameObject parent)
	{
		Reparent(child, parent, Vector3.one);
	}

	/// <summary>
	/// Puts the object first among its siblings, at the top of a list or scroll view.
	/// </summary>
	public static void MoveToTop(GameObject gameObject)
	{
		gameObject.transform.SetAsFirstSibling();
	}

	/// <summary>
	/// Destroys every object of the list and empties it; a destroyed or missing entry is skipped.
	/// </summary>
	public static void ClearGameObjectList<T>(List<T> list) where T : Object
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			GameObject entryObject = GetGameObject(list[i]);
			if (entryObject != null)
			{
				Object.Destroy(entryObject);
			}
		}
		list.Clear();
	}

	/// <summary>
	/// The list, made first when it is null.
	/// </summary>
	public static List<T> EnsureList<T>(ref List<T> list)
	{
		if (list == null)
		{
			list = new List<T>();
		}
		return list;
	}

	/// <summary>
	/// The part done, 0 to 1, of something that lasts duration and has remaining left; a duration
	/// of zero or less counts as done.
	/// </summary>
	public static float UpdateProgressSlider(double duration, double remaining)
	{
		if (duration <= 0)
		{
			return 1f;
		}
		return Mathf.Clamp01((float)((duration - remaining) / duration));
	}

	/// <summary>
	/// Ends the running session and goes back to the first scene, whose loading starts the game anew.
	/// </summary>
	public static void RestartGame()
	{
		IGameManager gameManager = GameClient.GetManager();
		if (gameManager != null)
		{
			gameManager.StopGame();
		}
		SceneManager.LoadScene(LoginSceneName);
	}

	private static void Place2D(GameObject gameObject, Vector3 scale)
	{
		Transform transform = gameObject.transform;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
		transform.localRotation = Quaternion.identity;
		transform.localScale = scale;
	}

	private static GameObject GetGameObject(Object obj)
	{
		if (obj == null)
		{
			return null;
		}
		GameObject gameObject = obj as GameObject;
		if (gameObject != null)
		{
			return gameObject;
		}
		Component component = obj as Component;
		return component != null ? component.gameObject : null;
	}
}
