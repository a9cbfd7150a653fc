using System.Collections.Generic;

/// <summary>
/// Describes content within a news item
/// </summary>
public class NewsItemContent
{
    /// <summary>
    /// Bullet lines in the order passed to the constructor.
    /// </summary>
    public List<string> Bullets = new List<string>();

    public NewsItemContent(string header, params string[] bullets)
    {
        Header = header;
        Bullets.AddRange(bullets);
    }

    public string Header { get; set; }
}
