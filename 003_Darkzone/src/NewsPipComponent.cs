/*
 * Switches a page pip between its active and inactive sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsPipComponent : MonoBehaviour
{
    public Image pip;
    public Sprite activeSprite;
    public Sprite inactiveSprite;

    public void Set(bool active)
    {
        pip.sprite = active ? activeSprite : inactiveSprite;
    }
}
