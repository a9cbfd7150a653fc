using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The profile's title button, shown to the mothership leader for players of their realm: it opens
/// the title application panel for the player, where a title is assigned or removed.
/// </summary>
public class PlayerProfileTitleEditButton : MonoBehaviour
{
	public Button button;

	private Player player;

	public void Init(Player player, bool hasTitle)
	{
		this.player = player;
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(OnClick);
	}

	private void OnClick()
	{
		UIController uiController = UIController.GetUIController();
		GameObject panelObject = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.titleApplicationPanel);
		WonderTitleApplicationPanel panel = panelObject.GetComponent<WonderTitleApplicationPanel>();
		panel.Init(player);
		ActivityManager.Show(panel);
	}
}
