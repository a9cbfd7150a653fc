using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The send button of the chat and message inputs: active while there is something valid to send.
/// </summary>
public class MessageSendButton : MonoBehaviour
{
    public Button button;

    public void UpdateButton(bool isEnabled)
    {
        ButtonUtils.ChangeButtonType(isEnabled ? ButtonType.PrimaryActive : ButtonType.Disabled, button);
    }

    public Button GetButton()
    {
        return button;
    }
}
