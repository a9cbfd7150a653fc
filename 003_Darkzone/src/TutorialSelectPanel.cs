/*
 * Holds a text label and lets callers replace the text it shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSelectPanel : MonoBehaviour
{
	public Text InfoText;

	public void setText(string text)
	{
		InfoText.text = text;
	}
}
