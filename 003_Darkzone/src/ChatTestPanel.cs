/*
 * Button handlers that turn realm chat off or on in the current HUD's chat panel, doing nothing
 * when no UIController is available.
 */
using UnityEngine;

public class ChatTestPanel : MonoBehaviour {

	public void OnDisableRealmChat(){
		UIController uiController = UIController.GetUIController();
		if(uiController == null){
			return;
		}
		uiController.mainHudPanel.GetCurrentHUD().chatPanel.DisableRealmChat();
	}

	public void OnEnableRealmChat(){
		UIController uiController = UIController.GetUIController();
		if(uiController == null){
			return;
		}
		uiController.mainHudPanel.GetCurrentHUD().chatPanel.TryEnableRealmChat();
	}
}
