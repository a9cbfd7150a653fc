/*
 * Toggles the whole main HUD panel on and off each time the F1 key is released.
 */
using MeltaTro.Scene;
using UnityEngine;

public class HideHudController : MonoBehaviour
{
    void Start() {
	}
	
	void Update () {
	    if(Input.GetKeyUp(KeyCode.F1))
	    {
	      MainHUDPanel mainPanel = UIController.GetUIController().mainHudPanel;
	      mainPanel.gameObject.SetActive(!mainPanel.gameObject.activeSelf);
	    }
	}
}
