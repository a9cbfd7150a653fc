/*
 * Shows a preview sprite in a modal panel that blocks input and closes with Back.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;

public class HeroAvatarPreviewPanel : WindowPanel
{
    public Image avatarImage;

    public void Init(Sprite previewSprite)
    {
        avatarImage.sprite = previewSprite;
    }

    public void OnCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
