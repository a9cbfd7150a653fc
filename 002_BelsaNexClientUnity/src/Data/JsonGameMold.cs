/*
 * Base class for parsed mold data: it holds the type and subtype strings and an isMold flag,
 * handles the "subtype" key itself during parsing, and leaves every other key and cloning to
 * subclasses.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
  public abstract class JsonGameMold : IJsonDataParser, System.ICloneable
  {
    protected bool isMold;

    public string type;
    public string subtype;

    public JsonGameMold(string type)
    {
      this.type = type;
    }

    public void SetMold()
    {
      this.isMold = true;
    }

    public void UnsetMold()
    {
      this.isMold = false;
    }

    public abstract JsonGameMold CloneNew();

    public object Clone()
    {
      return this.DoClone();
    }
    protected abstract object DoClone();

    /// <summary>
    /// The subtype key is matched ignoring case and never reaches OnParseKey.
    /// </summary>
    public void ParseKey(MoldManager moldManager, string key, JsonData value)
    {
      if (key.Equals("subtype", System.StringComparison.OrdinalIgnoreCase))
      {
        this.subtype = value.GetString(true);
        return;
      }

      OnParseKey(moldManager, key, value);
    }

    protected abstract void OnParseKey(MoldManager moldManager, string key, JsonData value);
  }
}
