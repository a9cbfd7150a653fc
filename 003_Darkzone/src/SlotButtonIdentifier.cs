/*
 * Tags a slot button with its type and records the icon sprite it had at Awake, exposed as
 * DefaultIcon. The Button component is fetched on the first GetButton call and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotButtonIdentifier : MonoBehaviour
{
    public SlotButtonType buttonType;
    public Image buttonIcon;

    public Sprite DefaultIcon
    {
        get { return defaultIcon; }
    }

    private Sprite defaultIcon;
    private Button button;

    public void Awake()
    {
        if ( buttonIcon != null )
        {
            defaultIcon = buttonIcon.sprite;
        }
        else
        {
            LogUtils.LogWarning( "Button icon is not set: " + buttonType );
        }
    }

    public Button GetButton()
    {
        if ( button == null )
        {
            button = GetComponent<Button>();
        }
        return button;
    }
}
