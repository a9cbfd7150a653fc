/*
 * Holds references to a button and a corner image, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmblemElement : MonoBehaviour
{
	public Button button;
	public Image selectedCorners;
}
