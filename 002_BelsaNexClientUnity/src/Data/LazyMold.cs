/*
 * Wraps a mold either as a loaded object or as a subtype reference resolved against MoldManager on
 * first GetMold, after which the found mold is cached.
 */
using BelsaNex.ClientFramework.Log;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
  public class LazyMold<T> where T : JsonGameMold
  {
    private MoldManager moldManager;
    private T mold;
    private string subtype;

    public LazyMold(MoldManager moldManager, T mold)
    {
      this.moldManager = moldManager;
      this.mold = mold;
    }

    public LazyMold(string subtype)
    {
      this.subtype = subtype;
    }

    /// <summary>
    /// Resolution uses the type registered for T; a miss logs an error, returns null and is retried
    /// on the next call.
    /// </summary>
    public T GetMold()
    {
      if (mold == null)
      {
        mold = moldManager.GetMold<T>(subtype);
        if (mold == null)
        {
          FrameworkLogger.Error("Unable to find mold with subtype: " + subtype);
        }
      }

      return mold;
    }

    public string GetSubtype()
    {
      if (mold != null)
      {
        return mold.subtype;
      }

      return subtype;
    }

    public static LazyMold<T> Parse(MoldManager moldManager, JsonData jsonData, bool isMold)
    {
      if (jsonData == null || !jsonData.IsObject)
      {
        return null;
      }

      // An object whose only key is "subtype", such as {"subtype": "x"}, becomes a reference; any
      // other object is parsed in full right away.
      var data = ((System.Collections.IDictionary)jsonData);
      if (data.Count == 1 && data.Contains("subtype"))
      {
        var lazy = new LazyMold<T>(jsonData["subtype"].GetString(true));
        lazy.moldManager = moldManager;
        return lazy;
      }

      T mold = jsonData.ParseBaseObject<T>(moldManager, isMold);

      var result = new LazyMold<T>(moldManager, mold);

      return result;
    }
  }
}
