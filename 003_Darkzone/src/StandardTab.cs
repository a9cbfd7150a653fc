using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel's tab button: Init shows its selected or unselected look.
/// </summary>
public class StandardTab : MonoBehaviour
{
	public Button button;
	public GameObject selectedState;
	public GameObject unselectedState;

	public Button GetButton()
	{
		return button;
	}

	public void Init(bool selected)
	{
		if (selectedState != null)
		{
			selectedState.SetActive(selected);
		}
		if (unselectedState != null)
		{
			unselectedState.SetActive(!selected);
		}
	}
}
