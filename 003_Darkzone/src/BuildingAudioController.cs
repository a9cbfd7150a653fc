/*
 * On Awake, moves this object down by its parent's world y, then spawns the audioSource prefab as
 * a child and exposes that copy's AudioSource.
 */
using UnityEngine;

public class BuildingAudioController : MonoBehaviour {

	public GameObject audioSource;

	AudioSource audioSourceInstance;

	public void Awake()
	{
		Vector3 originalPosition = this.transform.localPosition;
		Vector3 tileSize = this.transform.parent.gameObject.transform.position;

		// Example: a parent at world y 2 gives a local y of -2, keeping x and z.
		this.transform.localPosition = new Vector3( originalPosition.x, -tileSize.y, originalPosition.z );

		GameObject audioSourceObj = Instantiate( audioSource, this.transform.position, Quaternion.identity );
		audioSourceObj.transform.parent = transform;
		audioSourceInstance = audioSourceObj.GetComponent<AudioSource>();
	}

	public AudioSource GetAudioSource()
	{
		return audioSourceInstance;
	}
}
