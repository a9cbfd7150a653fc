/*
 * A client-side news item with a header, a date, an optional event date and a list of content
 * blocks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Describes a news item in the client
/// </summary>
public class NewsItem
{
    public List<NewsItemContent> content = new List<NewsItemContent>();

    /// <summary>
    /// The params array is copied into the list, so calling with no content leaves an empty list.
    /// </summary>
    public NewsItem(string header, DateTime date, params NewsItemContent[] content)
    {
        Header = header;
        Date = date;
        this.content.AddRange(content);
    }

    /// <summary>
    /// Only this overload sets EventDate; with the other one it keeps the default DateTime value.
    /// </summary>
    public NewsItem(string header, DateTime date, DateTime eventDate, params NewsItemContent[] content)
    {
        Header = header;
        Date = date;
        EventDate = eventDate;
        this.content.AddRange(content);
    }

    public string Header { get; set; }

    public DateTime Date { get; set; }

    public DateTime EventDate { get; set; }
}
