/*
 * Draws one VIP level badge: SetLevelLabel sets the number, while SetAchieved and SetUnachieved
 * switch the circle sprite, the tick and the label color together between a bright look and a dull
 * one.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class VipIcon : MonoBehaviour
{
    public Image backgroundImage;
    public Text levelText;
    public Image tick;

    public Sprite darkCircle;
    public Sprite brightCircle;

    protected static readonly Color dullText = new Color(0.7647f, 0.8078f, 0.902f);

    public void SetAchieved()
    {
        backgroundImage.sprite = brightCircle;
        tick.enabled = true;
        levelText.color = Color.white;
    }

    public void SetUnachieved()
    {
        backgroundImage.sprite = darkCircle;
        tick.enabled = false;
        levelText.color = dullText;
    }

    public void SetLevelLabel(int level)
    {
        levelText.text = level.ToString();
    }

}
