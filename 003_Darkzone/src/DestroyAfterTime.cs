using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
	
	[SerializeField] float lifetimeDuration = 2f;
	float spawnTime;

	// Use this for initialization
	void Awake () {
		spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// The object is destroyed on the first frame after lifetimeDuration seconds of game time
		// since Awake, so it pauses with timeScale.
		if (Time.time > spawnTime + lifetimeDuration) {
			Destroy(gameObject);
		}
	}
}
