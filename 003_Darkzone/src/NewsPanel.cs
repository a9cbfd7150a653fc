/*
 * A blocking window that lists the player's news as horizontal pages, newest first, with one pip
 * per article. On first enable it builds the articles and pips. The left and right buttons move
 * the scroll by one article's share of the normalized position and move the active pip to match.
 * GetNewsCount works out the highest news id separately, for NewsManager.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class NewsPanel : WindowPanel
{
    public GameObject scrollview;
    public GameObject newsItemPrefab;
    public ScrollRect scrollRect;
    public GameObject pipContainer;
    public GameObject pipPrefab;

    /// <summary>
    /// Set after the first build, so re-enabling the panel does not add the articles a second time.
    /// </summary>
    private bool listBuilt;
    /// <summary>
    /// The normalized scroll step between neighbouring articles.
    /// </summary>
    private float movementValue;
    private List<GameObject> pipList = new List<GameObject>();
    /// <summary>
    /// The index of the shown article and its active pip; it starts at 0, the newest.
    /// </summary>
    private int currentArticle;

    /// <summary>
    /// Only grows, because GetNewsCount keeps the highest id seen across calls, starting from -1.
    /// </summary>
    public int highestNewsId = -1;

    #region public

    public void GetNewsCount()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer.News != null)
        {
            for (int i = 0; i < currentPlayer.News.Count; i++)
            {
                if (currentPlayer.News[i].UniqueId > highestNewsId)
                {
                    highestNewsId = (int) currentPlayer.News[i].UniqueId;
                }
            }
        }
    }

    public void Init()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        // The list is copied before sorting, so the player's own news list keeps its order.
        List<News> newsList = new List<News>(currentPlayer.News);
        newsList.Sort((x, y) => y.StartTime.CompareTo(x.StartTime));

        if (newsList != null)
        {
            for (int i = 0; i < newsList.Count; i++)
            {
                var newsArticle = UnityUtils.Instantiate2D(newsItemPrefab, scrollview);
                var newsComponent = newsArticle.GetComponent<NewsArticleComponent>();
                newsComponent.Init(newsList[i], scrollRect.gameObject);
            }

            // With n articles there are n-1 gaps across the 0 to 1 range; for example, 4 articles
            // give 1/3 per step.
            movementValue = 1.0f / (newsList.Count - 1);

            SetupPips(newsList.Count);
        }

        listBuilt = true;
    }

    /// <summary>
    /// Creates numArticles pips and marks only the first as active, to match currentArticle 0.
    /// </summary>
    private void SetupPips(int numArticles)
    {
        for (int index = 0; index < numArticles; index++)
        {
            GameObject pipComponent = UnityUtils.Instantiate2D(pipPrefab, pipContainer);
            pipList.Add(pipComponent);
            NewsPipComponent script = pipComponent.GetComponent<NewsPipComponent>();

            if (index == 0)
            {
                script.Set(true);
            }
        }
    }

    /// <summary>
    /// Does no bounds check; the Cycle methods call it only when the neighbouring index exists.
    /// </summary>
    private void HandlePips(bool left)
    {
        pipList[currentArticle].GetComponent<NewsPipComponent>().Set(false);

        int newArticle = left ? currentArticle - 1 : currentArticle + 1;

        pipList[newArticle].GetComponent<NewsPipComponent>().Set(true);

        currentArticle = newArticle;
    }

    public void CycleNewsRight()
    {
        Player currentPlayer = Player.GetCurrentPlayer();

        float newPos = scrollRect.horizontalNormalizedPosition + movementValue;

        // The upper bound uses the player's current news count, not the number of pages built.
        if (currentArticle < currentPlayer.News.Count - 1)
        {
            scrollRect.horizontalNormalizedPosition = newPos;
            HandlePips(false);
        }
    }

    public void CycleNewsLeft()
    {
        float newPos = scrollRect.horizontalNormalizedPosition - movementValue;
        
        if (currentArticle > 0)
        {
            scrollRect.horizontalNormalizedPosition = newPos;
            HandlePips(true);
        }
    }

    public void ClosePanel()
    {
        ActivityManager.Close(true);
    }

    #endregion

    #region UnityMethods

    /// <summary>
    /// The list is built on the first enable, not at load, so the player's news must be available
    /// by then.
    /// </summary>
    private void OnEnable()
    {
        if (!listBuilt)
        {
            Init();
        }
    }

    #endregion

    #region WindowPanel

    /// <summary>
    /// Returns true, which asks WindowPanel to block input and to use a dark blur.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }

    #endregion
}
