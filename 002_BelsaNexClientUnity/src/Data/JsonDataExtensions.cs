/*
 * Builds mold objects from LitJson data in two layers: a base is taken for the object's type and
 * subtype, either by parsing the raw mold JSON held by a MoldReaderJson that still has molds or by
 * cloning a mold stored in MoldManager, and then the object's own properties are parsed over it so
 * they win over the base. Array variants apply this per element and keep element positions; the
 * lazy variant defers elements that only name a subtype.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientFramework.Log;
using LitJson;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Data.Parser;

namespace BelsaNex.ClientUnity.Data
{
  public static class JsonDataExtensions
  {
    /// <summary>
    /// Type comes from the JSON "type" property, else the type string registered for T; subtype
    /// from "subtype". With isMold set and no raw molds available, the base is a blank T marked as
    /// a mold rather than a stored clone, so only jsonData fills it. A null base from the clone
    /// path, such as for an unregistered type, returns null before the overlay.
    /// </summary>
    public static T ParseBaseObject<T>(this JsonData jsonData, MoldManager moldManager = null, bool isMold = false) where T : JsonGameMold
    {
      if (moldManager == null)
      {
        moldManager = MoldManager.Get();
      }

      if (jsonData == null || !jsonData.IsObject)
      {
        // Null input returns null quietly; only non-object data logs a warning.
        if (jsonData != null)
        {
          FrameworkLogger.Warning("Data is not an object");
        }
        return null;
      }

      T result = null;

      if (isMold)
      {
        IMoldReader reader = moldManager.GetMoldReader();
        if (reader is MoldReaderJson && ((MoldReaderJson)reader).HasMolds())
        {
          // No type given.  Look for parent type
          string baseType = jsonData.GetPropertyString("type");
          if (baseType == null)
          {
            baseType = moldManager.GetType(typeof(T));
          }

          string subtype = jsonData.GetPropertyString("subtype");

          JsonData baseMold = ((MoldReaderJson)reader).GetMold(baseType, subtype);

          result = Activator.CreateInstance<T>();
          result.SetMold();
          JsonParserUtils.ParseObject(moldManager, result, baseMold);
        }
        else
        {
          result = Activator.CreateInstance<T>();
          result.SetMold();
        }
      }
      else
      {
        // No type given.  Look for parent type
        string baseType = jsonData.GetPropertyString("type");
        if (baseType == null)
        {
          baseType = moldManager.GetType(typeof(T));
        }

        string subtype = jsonData.GetPropertyString("subtype");
        IMoldReader reader = moldManager.GetMoldReader();
        if (reader is MoldReaderJson && ((MoldReaderJson)reader).HasMolds())
        {
          JsonData baseMold = ((MoldReaderJson)reader).GetMold(baseType, subtype);

          result = Activator.CreateInstance<T>();
          JsonParserUtils.ParseObject(moldManager, result, baseMold);
        }
        else
        {
          result = moldManager.CloneMold(baseType, subtype) as T;
        }
      }

      // Something went wrong in creation due to type
      if (result == null)
      {
        return null;
      }

      // Second pass: values present in jsonData overwrite whatever the base supplied.
      JsonParserUtils.ParseObject(moldManager, result, jsonData);

      return result;
    }

    /// <summary>
    /// Element "type" properties are not read; every element uses the type registered for T, and a
    /// missing subtype falls back to that type string, which selects the type-level default mold. A
    /// stored mold is cloned when present, else the raw mold JSON is parsed into a new T.
    /// </summary>
    public static T[] ParseBaseObjectArray<T>(this JsonData jsonData, MoldManager moldManager = null, bool isMold = false) where T : JsonGameMold
    {
      if (moldManager == null)
      {
        moldManager = MoldManager.Get();
      }

      if (jsonData == null || !jsonData.IsArray)
      {
        FrameworkLogger.Warning("Data is null or not an array");
        return null;
      }

      //Performance saw in Xperia Z4
      int size = jsonData.Count;
      // The array keeps input positions, so skipped or unbuilt elements leave null slots: for
      // [obj, 5, obj] the result has length 3 with index 1 null. If no element is built the whole
      // call returns null.
      T[] result = new T[size];

      bool hasData = false;
      string defaultType = moldManager.GetType(typeof(T));
      for (int i = 0; i < size; i++)
      {
        JsonData json = jsonData[i];
        if (json == null || !json.IsObject)
        {
          continue;
        }

        string subtype = json.GetPropertyString("subtype");
        if (subtype == null)
        {
          subtype = defaultType;
        }

        T data = null;
        if (isMold)
        {
          IMoldReader reader = moldManager.GetMoldReader();
          if (reader is MoldReaderJson && ((MoldReaderJson)reader).HasMolds())
          {
            if (moldManager.HasMold(defaultType, subtype))
            {
              data = moldManager.CloneMold<T>(defaultType, subtype);
            }
            else
            {
              JsonData baseData = ((MoldReaderJson)reader).GetMold(defaultType, subtype);
              data = Activator.CreateInstance<T>();
              JsonParserUtils.ParseObject(moldManager, data, baseData);
            }
          }
          else
          {
            data = moldManager.CloneMold(defaultType, subtype) as T;
          }

          // In the mold path a failed base still yields a blank instance, so the element is not
          // dropped.
          if (data == null)
          {
            FrameworkLogger.Error("All molds should be in createMold(): " + typeof(T));
            data = Activator.CreateInstance<T>();
          }

          // Mark as being a mold
          data.SetMold();
        }
        else
        {
          IMoldReader reader = moldManager.GetMoldReader();
          if (reader is MoldReaderJson && ((MoldReaderJson)reader).HasMolds())
          {
            if (moldManager.HasMold(defaultType, subtype))
            {
              data = moldManager.CloneMold<T>(defaultType, subtype);
            }
            else
            {
              JsonData baseData = ((MoldReaderJson)reader).GetMold(defaultType, subtype);
              data = Activator.CreateInstance<T>();
              JsonParserUtils.ParseObject(moldManager, data, baseData);
            }
          }
          else
          {
            data = moldManager.CloneMold(defaultType, subtype) as T;
          }
        }

        // Outside the mold path a failed base drops the element, leaving its slot null.
        if (data != null)
        {
          JsonParserUtils.ParseObject(moldManager, data, json);
          result[i] = data;
          hasData = true;
        }
      }

      if (!hasData)
      {
        return null;
      }

      return result;
    }


    /// <summary>
    /// Elements holding only a subtype become unresolved references and others are parsed now;
    /// unlike the methods above, moldManager is not defaulted here.
    /// </summary>
    [Obsolete("Untested")]
    public static LazyMold<T>[] ParseLazyObjectArray<T>(this JsonData jsonData, MoldManager moldManager, bool isMold) where T : JsonGameMold
    {
      if (jsonData == null || !jsonData.IsArray)
      {
        FrameworkLogger.Warning("Data is null or not an array");
        return null;
      }

      //Performance saw in Xperia Z4
      int size = jsonData.Count;
      LazyMold<T>[] result = new LazyMold<T>[size];

      bool hasData = false;
      for (int i = 0; i < size; i++)
      {
        JsonData json = jsonData[i];
        if (json == null || !json.IsObject)
        {
          continue;
        }

        result[i] = LazyMold<T>.Parse(moldManager, json, isMold);
        hasData = true;
      }

      if (!hasData)
      {
        return null;
      }

      return result;
    }

    /// <summary>
    /// Matches by the wrapper's subtype, which is the loaded mold's subtype or the referenced one.
    /// </summary>
    private static LazyMold<T> FindWrapper<T>(LazyMold<T>[] array, string subtype) where T : JsonGameMold
    {
      if (array == null || subtype == null)
      {
        return null;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        LazyMold<T> wrapper = array[i];
        if (wrapper != null && wrapper.GetSubtype().Equals(subtype))
        {
          return wrapper;
        }
      }

      return null;
    }

    /// <summary>
    /// A null subtype falls back to the type string, the key used for type-level default molds.
    /// </summary>
    private static T Find<T>(T[] array, string type, string subtype) where T : JsonGameMold
    {
      if (array == null || type == null)
      {
        return null;
      }

      if (subtype == null)
      {
        subtype = type;
      }

      return array.Get(subtype);
    }
  }
}
