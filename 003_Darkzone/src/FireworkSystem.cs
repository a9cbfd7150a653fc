using System.Collections;
using UnityEngine;

/// <summary>
/// Fires volleys of fireworks: each volley plays every firework particle system at once, and the
/// volleys follow each other a delay apart.
/// </summary>
public class FireworkSystem : MonoBehaviour
{
	public ParticleSystem[] fireworks;

	public void PerformVolleys(int volleyCount, float delay)
	{
		StartCoroutine(Volleys(volleyCount, delay));
	}

	private IEnumerator Volleys(int volleyCount, float delay)
	{
		for (int i = 0; i < volleyCount; i++)
		{
			for (int j = 0; j < fireworks.Length; j++)
			{
				fireworks[j].Play();
			}
			yield return new WaitForSeconds(delay);
		}
	}
}
