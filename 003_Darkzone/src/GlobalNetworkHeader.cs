/*
 * Drives one step header of a multi-step trade screen through three looks. Activate shows a
 * finished, clickable step with a checkmark. Deactivate greys the step out and shows its number.
 * Highlight marks the current step and opens its panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalNetworkHeader : MonoBehaviour
{
	public Image background;
	public Text number;
	public Text label;

	public Button button;

	public Image checkmark;

	public GameObject panel;

	public Sprite activeBackground;
	public Sprite inactiveBackground;

	public void Activate()
	{
		background.sprite = inactiveBackground;

		button.enabled = true;

		number.enabled = false;
		checkmark.enabled = true;
		label.color = Color.white;

		panel.SetActive(false);
	}

	/// <summary>
	/// Virtual so GlobalNetworkHeaderSelectAlly can also hide its edit icon and player name when a
	/// step is disabled.
	/// </summary>
	public virtual void Deactivate()
	{
		background.sprite = inactiveBackground;

		button.enabled = false;

		checkmark.enabled = false;
		number.enabled = true;
		number.color = TextUtils.inactiveColor;
		label.color = TextUtils.inactiveColor;

		panel.SetActive(false);
	}

	/// <summary>
	/// Does not change whether the number or the checkmark is shown, so they stay as the previous
	/// Activate or Deactivate call left them.
	/// </summary>
	public void Highlight()
	{
		background.sprite = activeBackground;
		button.enabled = false;
		number.color = Color.white;
		label.color = Color.white;
		panel.SetActive(true);
	}
}
