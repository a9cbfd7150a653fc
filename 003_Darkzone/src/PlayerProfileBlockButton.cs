/*
 * Sets how a profile block button looks and whether it responds: Enable and Disable restyle the
 * icon, background sprite and button settings together, while Show turns the whole object on or
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileBlockButton : MonoBehaviour
{
    [SerializeField] public Button button;
    [SerializeField] public Image background;
    [SerializeField] public Image icon;

    public void Enable()
    {
        UpdateStyle(isEnabled: true);
    }

    public void Disable()
    {
        UpdateStyle(isEnabled: false);
    }

    private void UpdateStyle(bool isEnabled)
    {
        icon.color = isEnabled ? Color.white : TextUtils.inactiveColor;
        var buttonType = isEnabled ? ButtonType.Normal : ButtonType.EmblemOverlayNull;
        background.sprite = ButtonUtils.GetSprite(buttonType: buttonType);

        if (isEnabled)
        {
            ButtonUtils.StandardSettings(button : button);
        }
        else
        {
            ButtonUtils.DisabledSettings(button : button);
        }
    }

    /// <summary>
    /// Show only changes visibility and leaves the enabled or disabled style as it was last set.
    /// </summary>
    public void Show(bool isActive)
    {
        gameObject.SetActive(value : isActive);
    }

    public Button GetButton()
    {
        return button;
    }
}
