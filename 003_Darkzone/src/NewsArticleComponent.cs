/*
 * Builds one news article page from a News record. It sizes itself to match a reference object,
 * fills in the header and a localized start date, and picks a banner sprite from the image id. It
 * then instantiates one section prefab under the scroll view for each content entry and lets each
 * section set itself up.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class NewsArticleComponent : MonoBehaviour
{
    [Translate("Starts")]
    public static readonly string startsText = "news_article_event_starts";
    public Text articleHeader;
    public Text articleDate;
    public Text eventStartDate;
    public Image articleImage;
    public Image pulledImage;
    public GameObject scrollview;
    public GameObject sectionPrefab;

    public Sprite newsSprite;
    public Sprite eventSprite;
    public Sprite regionSprite;

    #region public

    /// <summary>
    /// sizeMatch gives the minimum size, so every article is at least as large as that object, for
    /// example the viewport of the scroll rect.
    /// </summary>
    public void Init(News news, GameObject sizeMatch)
    {
        var articleLayoutElement = gameObject.GetComponent<LayoutElement>();
        var rect = ((RectTransform) sizeMatch.transform).rect;
        articleLayoutElement.minHeight = rect.height;
        articleLayoutElement.minWidth = rect.width;
        
        articleHeader.text = news.Header;
        articleDate.text =
            BelsaNex.ClientUnity.Data.Utils.TimeUtils.LongDateTimeDisplay(news.StartTime, Player.GetCurrentPlayer().Language);

        // newsSprite is the default; ImageId 1 picks eventSprite, 2 picks regionSprite, and any
        // other value, such as 0 or 7, keeps the default.
        articleImage.sprite = newsSprite;
        if (news.ImageId == 1)
        {
            articleImage.sprite = eventSprite;
        }
        else if (news.ImageId == 2)
        {
            articleImage.sprite = regionSprite;
        }

        // Sections are created in the order of news.content, so the layout keeps that order from
        // top to bottom.
        for (int index = 0; index < news.content.Count; index++)
        {
            var newsSection = UnityUtils.Instantiate2D(sectionPrefab, scrollview);
            var sectionComponent = newsSection.GetComponent<NewsArticleSectionComponent>();
            sectionComponent.Init(news.content[index]);
        }
    }

    #endregion
}
