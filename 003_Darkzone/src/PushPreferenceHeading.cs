using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A heading between groups of push notification settings rows.
/// </summary>
public class PushPreferenceHeading : MonoBehaviour
{
	public Text title;

	public void Init(string title)
	{
		this.title.text = title;
	}
}
