using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;

/// <summary>
/// Handles the Android back key, which Unity reports as Escape.
/// </summary>
public class BaseInputController : MonoBehaviour {
	
	#region ---UNITY METHODS---
	
	// Update is called once per frame
	public void Update () {
		
		if( Input.GetKeyUp( KeyCode.Escape ) ) {
			
			// skip processing if child panels need control
			if ( PreventManualClose() ){
				return;
			}

			// Skip processing while a tutorial is in progress
			UIController uiController = UIController.GetUIController();
			if(uiController != null && uiController.tutorialController != null) {
				if (uiController.tutorialController.IsTutorialInProgress()) {
					return;
				}
			}

			// The app only quits or asks to quit when there is nothing left to go back to.
			if ( !ActivityManager.Back() ) {

				IScene scene = GameManager.GetSceneManagerHelper().GetScene();

				// If we are in the main menu, quit the app since there is no way to bring up the "quit" dialog otherwise.
				if ( scene == null || scene.GetState() == SceneState.Loading ) {
					Application.Quit();
				} else {
					string title = LanguageContext.GetScriptLanguageEntry( InitLanguageDefines.quitTitleTag );
					string message = LanguageContext.GetScriptLanguageEntry( InitLanguageDefines.quitMessageTag );
					
					AbstractNotificationBox messageBox = NotificationBox.Show( title, message, NotificationStyle.Attention,
					                                                          NotificationButtonStyle.DefaultButtonCancel,
					                                                          NotificationButtonStyle.DefaultButtonOk );
					// Quitting happens only when the player confirms with Ok. Cancel just closes
					// the box.
					if( messageBox != null ) {
						messageBox.ResultEvent += OnMessageBoxResult;
					}
				}
			}
		}
	}

	private bool PreventManualClose() {
		IActivity activity = ActivityManager.GetActivityManager().GetActivity();
		if ( activity == null ) {
			return false;
		}

		IPanel panel = activity.GetCurrentPanel();
		if ( panel == null ) {
			return false;
		}

		return panel.PreventManualClose();
	}

	private void OnMessageBoxResult( AbstractNotificationBox messageBox, NotificationBoxResult result ) {
		if( result == NotificationBoxResult.Ok ) {
			// Exit the app
			Application.Quit();
		}
	}

	#endregion --- UNITY METHODS ---
}
