/*
 * Serializable inspector data: named groups of swaps, each pairing a high-definition asset name
 * with the animators it retargets.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimSwapSet
{
	public string setName;
	public List<AnimSwap> animSwapDetails;
}

[System.Serializable]
public class AnimSwap
{
	public RuntimeAnimatorController sdAnim;
	public string hdAnimName;
	public List<Animator> animators;
}
