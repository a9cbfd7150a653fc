/*
 * Holds the two sprites used for an active and a disabled link.
 */
using UnityEngine;

public class HeroPanelIconResources : MonoBehaviour
{
	public Sprite activeLink;
	public Sprite disabledLink;
}
