using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of option buttons standing for a dropdown: one button is selected at a time and its index
/// is the value. For the march attack modes the order is raid, destroy, capture; raid is offered
/// only where AllowRaid allows it.
/// </summary>
public class CustomDropdown : MonoBehaviour
{
	public const int RaidIndex = 0;

	public Button[] buttons;
	public GameObject[] selectedMarkers;
	public int defaultIndex = 1;

	private int value = -1;
	private bool raidAllowed = true;

	public void Awake()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			int index = i;
			buttons[i].onClick.AddListener(() => SelectButton(index));
		}
	}

	public void AllowRaid(bool allow)
	{
		raidAllowed = allow;
		if (buttons.Length > RaidIndex)
		{
			buttons[RaidIndex].gameObject.SetActive(allow);
		}
		if (!allow && value == RaidIndex)
		{
			SelectDefaultButton();
		}
	}

	/// <summary>
	/// False, and the selection unchanged, when the index is not offered.
	/// </summary>
	public bool SelectButton(int index)
	{
		if (index < 0 || index >= buttons.Length || (index == RaidIndex && !raidAllowed))
		{
			return false;
		}
		value = index;
		for (int i = 0; i < selectedMarkers.Length; i++)
		{
			if (selectedMarkers[i] != null)
			{
				selectedMarkers[i].SetActive(i == index);
			}
		}
		return true;
	}

	public void SelectDefaultButton()
	{
		SelectButton(defaultIndex);
	}

	public int GetValue()
	{
		return value;
	}
}
