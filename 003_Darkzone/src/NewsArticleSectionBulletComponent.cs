/*
 * Shows the text of one bullet point from a news section.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class NewsArticleSectionBulletComponent : MonoBehaviour
{
    public Text content;

    #region public

    public void Init(NewsContentBullet newsContentBullet)
    {
        content.text = newsContentBullet.Text;
    }

    #endregion
}
