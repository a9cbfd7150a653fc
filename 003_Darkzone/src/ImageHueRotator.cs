/*
 * Drives four hue-shift values on a UI image's own material, each bouncing up and down in steps of
 * 8 every 0.01 seconds. Two start at the bottom rising and two start at the top falling, so the
 * pairs move in opposite phase.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class AnimatedHue
{
	private HueDirection hueDirection;
	private float hueValue;
	
	public AnimatedHue(HueDirection hueDirection)
	{
		this.hueDirection = hueDirection;
		
		if(hueDirection == HueDirection.Up)
			hueValue = 1f;
		else
			hueValue = 255f;
	}
	
	/// <summary>
	/// Each call moves 8. Rising from 1 it returns 9, 17 … 249, 257, then clamps to 255 and turns
	/// down. Falling it reaches -1 before snapping back to 1.
	/// </summary>
	public float Animate()
	{
		switch (hueDirection)
		{
			case HueDirection.Up:
				if(hueValue > 255f)
				{
					hueDirection = HueDirection.Down;
					hueValue = 255f;
                }
				else
					hueValue += 8*1;
				break;
				
			case HueDirection.Down:
				if(hueValue < 1f)
				{
					hueDirection = HueDirection.Up;
					hueValue = 1f;
                }
				else
					hueValue -= 8*1;
				break;
		}
		
		return hueValue;
	}
}
public class ImageHueRotator : MonoBehaviour 
{
	public Image image;
	
	private AnimatedHue hueOne = new AnimatedHue(HueDirection.Up);
	private AnimatedHue hueTwo = new AnimatedHue(HueDirection.Down);
	private AnimatedHue hueThree = new AnimatedHue(HueDirection.Up);
	private AnimatedHue hueFour = new AnimatedHue(HueDirection.Down);
	
	private void Start () 
	{
		// Copying the material gives this image its own instance, so setting the hue properties
		// does not alter the shared material.
		image.material = new Material(image.material);
		StartCoroutine(RotateHues());
	}

    private IEnumerator RotateHues()
	{
		while(true)
		{
			image.material.SetFloat("_HueShift1", hueOne.Animate());
			image.material.SetFloat("_HueShift2", hueTwo.Animate());
			image.material.SetFloat("_HueShift3", hueThree.Animate());
			image.material.SetFloat("_HueShift4", hueFour.Animate());
			
			yield return new WaitForSeconds (0.01f);
		}
	}
}
