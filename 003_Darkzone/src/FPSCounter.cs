/*
 * Shows frames per second in the attached Text. A coroutine started in Start refreshes the value
 * every frequency seconds and colors it white above 30, yellow above 10, and red otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour {
	private Text fpsLabel;
	public int FramesPerSec { get; protected set; }
	public float frequency = 1.0f;

	void Start() 
	{
		fpsLabel = GetComponent<Text> ();
		StartCoroutine(FPS());
	}

	private IEnumerator FPS() 
	{
		// Infinite loop executed every "frequency" seconds.
		while(true) 
		{
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;

			yield return new WaitForSeconds(frequency); 

			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			// Frames counted divided by real elapsed seconds; for example, 55 frames over 1.02 s
			// gives 53.9, which rounds to 54.
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			if(FramesPerSec > 30){
				fpsLabel.color = Color.white;
			}
			else if(FramesPerSec > 10){
				fpsLabel.color = Color.yellow;
			}
			else {
				fpsLabel.color = Color.red;
			}
			fpsLabel.text = FramesPerSec.ToString() + " fps";
		}
	}
}
