/*
 * Defines a built-in welcome news item with one feature list and returns it as a one-item list.
 */
using System;
using System.Collections.Generic;

public static class NewsDefines
{
    public static NewsItemContent firstNewsItemContent = new NewsItemContent("Key Features", "Construct your Facility",
        "Battle Aliens", "Forge Alliances",
        "Gather Resources", "Dominate Territory", "Defeat Enemy Players");

    public static DateTime theDate = new DateTime(2016, 5, 25);

    public static NewsItem firstNewsItem = new NewsItem("Welcome to Operation: MeltaTro, Commander!", theDate,
        firstNewsItemContent);

    /// <summary>
    /// Each call builds a new list, but every list holds the same static NewsItem instance, so
    /// changes made to it show in all of them.
    /// </summary>
    public static List<NewsItem> GetNews()
    {
        return new List<NewsItem>
        {
            firstNewsItem
        };
    }
}
