/*
 * Renders one section of a news article, either as a list of bullet components or as parsed text.
 * Text content is scanned for an IMG tag, whose inner text is used as an image URL, and for a URL
 * tag, which turns the section into a link button. The image is loaded by a coroutine through a
 * cached web request. When the object is inactive, the URL is stored and the download starts in
 * OnEnable. The sprite it builds is kept, so later loads reuse it.
 */
using System.Collections;
using System.IO;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Utils;

public class NewsArticleSectionComponent : MonoBehaviour
{
    public Text header;
    public GameObject bulletComponent;
    public Text text;
    public Image newsImage;
    public Button linkButton;
    public Text linkLabel;

    /// <summary>
    /// sprite holds the image once it has been built, so later loads reuse it; imageUrl holds a URL
    /// whose loading waits until the object is active.
    /// </summary>
    private Sprite sprite;
    private string imageUrl;

    #region UnityMethods

    /// <summary>
    /// Runs the image load that Init deferred; it runs again on each re-enable, but the cached
    /// sprite stops a second download.
    /// </summary>
    public void OnEnable()
    {
        if (!string.IsNullOrEmpty(imageUrl))
        {
            newsImage.gameObject.SetActive(true);
            StartCoroutine(SetImage(imageUrl));
        }
    }

    #endregion

    #region public

    public void Init(NewsContent content)
    {
        // A null subheader hides the header, while an empty string still shows an empty header.
        if (content.Subheader != null)
        {
            header.text = content.Subheader;
        }
        else
        {
            header.gameObject.SetActive(false);
        }

        // Content types other than Bullets and Text leave the body text as the prefab set it.
        switch (EnumUtils.GetNewsContentType(content.Subtype))
        {
            case NewsContentType.Bullets:
                text.gameObject.SetActive(false);
                // Each bullet becomes a child of this section, placed after the existing children.
                for (int index = 0; index < content.bullets.Count; index++)
                {
                    var newsSection = UnityUtils.Instantiate2D(bulletComponent, gameObject);
                    var sectionBulletComponent = newsSection.GetComponent<NewsArticleSectionBulletComponent>();
                    sectionBulletComponent.Init(content.bullets[index]);
                }

                break;
            case NewsContentType.Text:
                // GetText gives the body text, and GetTag returns null when the tag is absent,
                // which skips that part.
                NewsContentParser contentParser = new NewsContentParser(content.Text);
                text.text = contentParser.GetText();

                var imageTag = contentParser.GetTag("IMG");
                if (imageTag != null)
                {
                    var value = imageTag.innerText.Trim();
                    LogUtils.Log("Image = " + value);
                    // A coroutine cannot be started on an inactive GameObject, so the URL is
                    // stored for OnEnable instead.
                    if (gameObject.activeInHierarchy)
                    {
                        newsImage.gameObject.SetActive(true);
                        StartCoroutine(SetImage(value));
                    }
                    else
                    {
                        imageUrl = value;
                    }
                }
                
                var urlTag = contentParser.GetTag("URL");
                if (urlTag != null)
                {
                    // The link target comes from the opening tag's value, while the inner text
                    // becomes the visible label.
                    var url = urlTag.GetOpeningTagValue().Trim();
                    LogUtils.Log("Url = " + url);
                    // Activates the button's parent, so the whole link row appears, not only the
                    // button.
                    linkButton.gameObject.GetComponent<Transform>().parent.gameObject.SetActive(true);
                    linkButton.onClick.AddListener(() =>
                    {
                        Application.OpenURL(url);
                    });
                    // When a link is present, the plain text is hidden and only the link label is
                    // shown.
                    text.gameObject.SetActive(false);
                    linkLabel.text = urlTag.innerText;
                }

                break;
        }
    }

    #endregion

    #region private

    /// <summary>
    /// Gets the image through CachedWWW, waits for it, then builds a sprite that fills the whole
    /// texture with a centred pivot. It applies the sprite and sizes the image to match.
    /// </summary>
    private IEnumerator SetImage(string url)
    {
        if (sprite != null)
        {
            newsImage.sprite = sprite;
            yield break;
        }

        Utils.CachedWWW cachedWWW = new Utils.CachedWWW(this, url);

        yield return cachedWWW.GetCachedTexture();

        UnityWebRequest www = cachedWWW.www;

        // A missing request or a network or HTTP error ends the coroutine quietly, and the image
        // keeps its current sprite.
        if (www == null || www.isNetworkError || www.isHttpError)
        {
            yield break;
        }

        Texture2D texture = ((DownloadHandlerTexture) www.downloadHandler).texture;
        if (texture != null)
        {
            string fileName = Path.GetFileNameWithoutExtension(url);
            texture.name = fileName;    
            // Width over height, computed as float; for example 800 by 400 gives 2.0 for the
            // AspectRatioFitter.
            float ar = (float)texture.width / texture.height;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = fileName + "_1";
            newsImage.sprite = sprite;
            // The request is disposed only on this path, after the texture has been taken from it.
            www.Dispose();
            AspectRatioFitter arf = newsImage.gameObject.GetComponent<AspectRatioFitter>();
            if (arf != null)
            {
                arf.aspectRatio = ar;
            }

            LayoutElement le = newsImage.gameObject.GetComponent<LayoutElement>();
            if(le != null)
            {
                // Copies the height the rect has at this moment into the layout element, so the
                // surrounding layout keeps space for the image.
                le.preferredHeight = newsImage.gameObject.GetComponent<RectTransform>().rect.height;
            }
        }
        else
        {
            LogUtils.LogError("Failed to get texture from download handler [url=" + url + "].");
        }
    }

    #endregion
}
