/// <summary>
/// A destroyed Unity object still referenced from code compares equal to null.
/// </summary>
public static class UnityObjectExtensions
{
	public static bool IsDestroyed(this UnityEngine.Object unityObject)
	{
		return unityObject == null && !ReferenceEquals(unityObject, null);
	}
}
