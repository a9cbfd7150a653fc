using System;
using UnityEngine;

/// <summary>
/// One way out of a path node: the node it leads to, the direction walked, and the chance and
/// length (in seconds) of an idle animation played before leaving.
/// </summary>
[Serializable]
public class NodeExitData
{
	public GameObject nextNode;
	public Direction direction;
	public float animationChance;
	public float minDuration;
	public float maxDuration;
	public int animID;

	public Direction GetDirection()
	{
		return direction;
	}
}
