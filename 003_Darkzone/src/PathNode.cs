using UnityEngine;

/// <summary>
/// A node of the walking paths of the city's characters; a character reaching it leaves by one of
/// its exits, chosen at random.
/// </summary>
public class PathNode : MonoBehaviour
{
	public NodeExitData[] exits;

	public NodeExitData GetExitData()
	{
		return exits[Random.Range(0, exits.Length)];
	}
}
