/*
 * Parses a single JSON key and value into a MoldManager.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data.Interfaces {
  public delegate void JsonParserDelegate(MoldManager moldManager, string key, JsonData value);

  public interface IJsonDataParser {
    void ParseKey(MoldManager moldManager, string key, JsonData value);
  }
}
