/*
 * Rotates a RectTransform about z in discrete jumps of stepAmount degrees every stepDuration
 * seconds, giving a stepped spinner effect.
 */
using UnityEngine;

public class ImageStepRotator : MonoBehaviour {
    public RectTransform rectTransform;
    public float stepDuration = 0.08f;
	public float stepAmount = -22.5f;
	
    private float stepTime;
	private Vector3 currentStep = Vector3.zero;
	
	// Update is called once per frame
	void Update () {

		// stepTime starts at zero, so the first Update applies a step right away.
		if(Time.time > stepTime){
			stepTime = Time.time + stepDuration;
			currentStep.z += stepAmount;
			if(currentStep.z > 360){
				currentStep.z -= 360;
			}
			rectTransform.localRotation = Quaternion.Euler(currentStep);
		}
	}
}
