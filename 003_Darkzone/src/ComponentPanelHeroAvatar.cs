/*
 * Holds the image, border, button and overlay references for one avatar choice, along with the
 * numeric avatar id it stands for.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelHeroAvatar : MonoBehaviour
{
	public Image heroAvatar;
    public Image currentAvatarBorder;
    public Image normalAvatarBorder;
    public Image selectedAvatarBorder;
    public Button inspectButton;
    public Button selectionButton;
    public GameObject selectedOverlay;

    private int heroAvatarId;
    /// <summary>
    /// The property only reads and writes the backing field and does not touch the UI.
    /// </summary>
    public int HeroAvatarId
    {
        get
        {
            return heroAvatarId;
        }
        set
        {
            heroAvatarId = value;
        }
    }
}
