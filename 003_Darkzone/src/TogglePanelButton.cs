/*
 * Flips the given panel between active and inactive from a button event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePanelButton : MonoBehaviour
{
    public void TogglePanel(GameObject panel){
        panel.SetActive(!panel.activeSelf);
    }

}
