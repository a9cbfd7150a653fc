/*
 * Holds an action type and an icon Image, and at Awake stores the Image's starting sprite so
 * DefaultIcon can return it later.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldActionButton : MonoBehaviour
{
	public WorldActionType actionType;
	public Image buttonIcon;

	private Sprite defaultIcon;
	public Sprite DefaultIcon { get { return defaultIcon; } }
	
	public void Awake()
	{
		if (buttonIcon != null)
		{
			defaultIcon = buttonIcon.sprite;
		}
		else { LogUtils.LogWarning("Button icon is not set: " + actionType); }
	}
}
