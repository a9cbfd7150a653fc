/*
 * Wraps a profile send-message button: UpdateStyle switches it between blue rounded and disabled
 * styles and shows the blocked icon, when assigned, only while disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileSendMessageButton : MonoBehaviour
{
    public Button button;
    public Image blockedIcon;

    public void UpdateStyle(bool isEnabled)
    {
        ButtonType buttonType = isEnabled ? ButtonType.BlueRounded : ButtonType.Disabled;
        ButtonUtils.ChangeButtonType(buttonType, button);

        if (blockedIcon != null)
            blockedIcon.gameObject.SetActive(!isEnabled);
    }

    public Button GetButton()
    {
        return button;
    }
}
