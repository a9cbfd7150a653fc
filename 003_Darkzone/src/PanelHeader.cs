using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title bar of a panel.
/// </summary>
public class PanelHeader : MonoBehaviour
{
	public Text title;

	public void SetTitle(string text)
	{
		title.text = text;
	}
}
