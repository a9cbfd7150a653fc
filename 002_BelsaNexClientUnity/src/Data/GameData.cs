/*
 * Base class for runtime game objects built from molds, plus static helpers that turn arrays of
 * molds into such objects. Each converting helper finds the type string registered for the mold
 * class T through MoldManager, takes the creator registered for that string, converts every
 * non-null mold and keeps the result only when it is an E, handing it to a callback, a list or a
 * dictionary keyed by subtype. A missing creator logs a warning and adds nothing; the lazy
 * variants skip conversion and wrap each mold so the object is built on first use.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientUnity.Data
{
  public abstract class GameData
  {
    /// <summary>
    /// Protected internal, so same-assembly helpers such as the subtype lookups in
    /// CommonCollectionExtensions read these fields directly.
    /// </summary>
    protected internal string type;
    protected internal string subtype;

    public string Type
    {
      get
      {
        return type;
      }
      set
      {
        this.type = value;
      }
    }

    public string Subtype
    {
      get
      {
        return subtype;
      }
      set
      {
        this.subtype = value;
      }
    }

    public GameData(string type, string subtype)
    {
      this.type = type;
      this.subtype = subtype;
    }

    /// <summary>
    /// Copies only the identity strings from the mold; subclasses fill the rest.
    /// </summary>
    public GameData(JsonGameMold mold)
    {
      type = mold.type;
      subtype = mold.subtype;
    }

    /// <summary>
    /// Returns the subtype when set, otherwise the default object text.
    /// </summary>
    public override string ToString()
    {
      if (subtype == null)
      {
        return base.ToString();
      }

      return subtype;
    }

    public static void CopyArrayToMethod<T, E>(T[] array, AddMethod<E> Method) where T : JsonGameMold where E : GameData
    {
      if (array == null)
      {
        return;
      }

      var moldManager = MoldManager.Get();
      string type = moldManager.GetType(typeof(T));
      var moldCreator = moldManager.GetMoldCreator(type);
      if (moldCreator == null)
      {
        FrameworkLogger.Warning("Unable to get instance as there is no mold creator");
        return;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        T mold = array[i];
        if (mold != null)
        {
          E instance = moldCreator.Convert(mold) as E;
          if (instance != null)
          {
            Method(instance);
          }
        }
      }
    }

    /// <summary>
    /// No conversion happens here; each wrapper converts on its first GetInstance call and caches
    /// the result.
    /// </summary>
    public static void CopyLazyArrayToList<T, E>(LazyMold<T>[] array, List<LazyInstance<E, T>> list) where T : JsonGameMold where E : GameData
    {
      if (array == null)
      {
        return;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        LazyMold<T> mold = array[i];
        if (mold != null)
        {
          list.Add(new LazyInstance<E, T>(mold));
        }
      }
    }

    public static void CopyLazyArrayToList<T, E>(T[] array, List<LazyInstance<E, T>> list) where T : JsonGameMold where E : GameData
    {
      if (array == null)
      {
        return;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        T mold = array[i];
        if (mold != null)
        {
          list.Add(new LazyInstance<E, T>(mold));
        }
      }
    }

    public static void CopyArrayToList<T, E>(T[] array, List<E> list) where T : JsonGameMold where E : GameData
    {
      if (array == null)
      {
        return;
      }

      var moldManager = MoldManager.Get();
      string type = moldManager.GetType(typeof(T));
      var moldCreator = moldManager.GetMoldCreator(type);
      if (moldCreator == null)
      {
        FrameworkLogger.Warning("Unable to get instance as there is no mold creator");
        return;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        T mold = array[i];
        if (mold != null)
        {
          E instance = moldCreator.Convert(mold) as E;
          if (instance != null)
          {
            list.Add(instance);
          }
        }
      }
    }

    /// <summary>
    /// Converts an inclusive range: start 2 and end 4 convert indices 2, 3 and 4. Unlike the other
    /// helpers there is no null check on the array, and both bounds must lie within it.
    /// </summary>
    public static void CopyArrayToList<T, E>(T[] array, List<E> list, int start, int end) where T : JsonGameMold where E : GameData
    {
      var moldManager = MoldManager.Get();
      string type = moldManager.GetType(typeof(T));
      var moldCreator = moldManager.GetMoldCreator(type);
      if (moldCreator == null)
      {
        FrameworkLogger.Warning("Unable to get instance as there is no mold creator");
        return;
      }

      //Performance saw in Xperia Z4
      int size = end + 1;
      for (int i = start; i < size; i++)
      {
        T mold = array[i];
        if (mold != null)
        {
          E instance = moldCreator.Convert(mold) as E;
          if (instance != null)
          {
            list.Add(instance);
          }
        }
      }
    }

    /// <summary>
    /// Keys are each instance's subtype; Dictionary.Add throws if two molds convert to the same
    /// subtype or a subtype is null, so subtypes in the array must be unique and set.
    /// </summary>
    public static void CopyArrayToDictionary<T, E>(T[] array, Dictionary<string, E> dictionary) where T : JsonGameMold where E : GameData
    {
      if (array == null)
      {
        return;
      }

      var moldManager = MoldManager.Get();
      string type = moldManager.GetType(typeof(T));
      var moldCreator = moldManager.GetMoldCreator(type);
      if (moldCreator == null)
      {
        FrameworkLogger.Warning("Unable to get instance as there is no mold creator");
        return;
      }

      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        T mold = array[i];
        if (mold != null)
        {
          E instance = moldCreator.Convert(mold) as E;
          if (instance != null)
          {
            dictionary.Add(instance.subtype, instance);
          }
        }
      }
    }
  }
}
