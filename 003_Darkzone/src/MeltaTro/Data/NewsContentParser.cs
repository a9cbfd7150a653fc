/*
 * Splits news content into bracketed tag pairs and the text outside them. The constructor parses
 * at once, collecting tags left to right, with each search resuming at the previous closing
 * bracket. Every tagged span, inner text included, is cut from the plain text. Callers then use
 * GetTag or GetText.
 */
using System.Collections.Generic;
using System;
using System.Text;

namespace MeltaTro.Data{
  public class NewsContentParser{
    string plainText;
    public List<NewsTag> tags;
    public NewsContentParser(string content)
    {
      Parse(content);
    }
    public NewsTag GetTag(string name)
    {
      // Name matching here ignores case, unlike closing-tag matching in ReadNextTag; the first
      // match wins, and null means no tag has that name.
      foreach (NewsTag tag in tags)
      {
        if (tag.name.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
          return tag;
        }
      }
      return null;
    }
    public string GetText()
    {
      return plainText;
    }
    void Parse(string content)
    {
      this.tags = new List<NewsTag>();
      // Parsing stops at the first opening tag that has no matching closing tag, so any tags after
      // it stay in the plain text.
      NewsTag tag = ReadNextTag(content, 0);
      while (tag != null)
      {
        this.tags.Add(tag);
        tag = ReadNextTag(content, tag.end);
      }
      if (this.tags.Count > 0)
      {
        StringBuilder textBuilder = new StringBuilder();
        int pos = 0;
        foreach (NewsTag t in this.tags)
        {
          // Each span from t.start through t.end inclusive is dropped; for "Hi [b]x[/b] there" the
          // result is "Hi  there".
          textBuilder.Append(content.Substring(pos, t.start - pos));
          pos = t.end + 1;
        }
        textBuilder.Append(content.Substring(pos));
        this.plainText = textBuilder.ToString();
      }
      else
      {
        this.plainText = content;
      }
    }
    NewsTag ReadNextTag(string content, int position)
    {
      int start = content.IndexOf('[', position);
      if (start < 0)
      {
        return null;
      }
      int e = content.IndexOf(']', start);
      if (e < 0)
      {
        return null;
      }
      string openingTag = content.Substring(start + 1, e - start - 1);
      string tagName = GetName(openingTag);
      // Brackets without a slash, and closing tags with another name, are skipped. The first
      // closing tag whose name matches exactly (case-sensitive) ends the pair, so nested tags stay
      // inside innerText.
      int ep = content.IndexOf("[", e);
      while (ep >= 0)
      {
        int closeTagAt = content.IndexOf("]", ep);
        if (closeTagAt < 0)
        {
          break;
        }
        string tag = content.Substring(ep + 1, closeTagAt - ep - 1);
        int closeNameAt = tag.IndexOf('/');
        if (closeNameAt < 0)
        {
          ep = content.IndexOf("[", closeTagAt);
          continue;
        }
        string closeTagName = content.Substring(ep + closeNameAt + 2, closeTagAt - ep - closeNameAt - 2);
        string closingTagName = GetName(closeTagName);
        if (!closingTagName.Equals(tagName))
        {
          ep = content.IndexOf("[", closeTagAt);
          continue;
        }
        string innerText = content.Substring(e + 1, ep - e - 1);
        return new NewsTag(tagName, openingTag, innerText, start, closeTagAt);
      }
      return null;
    }
    /// <summary>
    /// Returns the first run that starts at a letter or digit and ends before whitespace or '='; "
    /// img src=x" gives "img". Without any letter or digit, the whole input is returned.
    /// </summary>
    public static string GetName(string openingTag)
    {
      int nameBegin = -1;
      int nameEnd = -1;
      for (int i = 0; i < openingTag.Length; ++i)
      {
        char c = openingTag[i];
        if (nameBegin < 0)
        {
          if (Char.IsLetterOrDigit(c))
          {
            nameBegin = i;
            nameEnd = i + 1;
          }
          continue;
        }
        if (Char.IsWhiteSpace(c))
        {
          break;
        }
        if (c == '=')
        {
          break;
        }
        else
        {
          nameEnd = i + 1;
        }
      }

      if (nameBegin >= 0 && nameEnd > nameBegin)
      {
        return openingTag.Substring(nameBegin, nameEnd - nameBegin);
      }
      return openingTag;
    }
  }
}
