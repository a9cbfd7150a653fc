/*
 * Extension helpers for the data layer: linear lookups of game data and molds by their subtype
 * string, null-tolerant adds and sizes, an in-place array shuffle, duplicate removal and a power
 * total over contributors. Lookups compare subtype with ordinal string equality, return the first
 * match in index order, and return null when nothing matches or the list is null.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
  public static class CommonCollectionExtensions
  {
    /// <summary>
    /// Returns whether obj was added; a null obj leaves the list unchanged and yields false, while
    /// a null list throws.
    /// </summary>
    public static bool AddNotNull<T>(this List<T> list, T obj)
    {
      if (list == null)
      {
        throw new ArgumentNullException();
      }

      if (obj != null)
      {
        list.Add(obj);
        return true;
      }

      return false;
    }

    /// <summary>
    /// A null subtype argument never matches, since a non-null instance subtype is never equal to
    /// null; for List receivers the List overload below is chosen, and this one serves other IList
    /// implementations.
    /// </summary>
    public static T Get<T>(this IList<T> list, string subtype) where T : GameData
    {
      if (list == null)
      {
        return null;
      }

      //Performance saw in Xperia Z4
      int size = list.Count;
      for (int i = 0; i < size; i++)
      {
        T instance = list[i];
        if (instance != null && instance.subtype != null && instance.subtype.Equals(subtype))
        {
          return instance;
        }
      }

      return null;
    }

    public static T Get<T>(this List<T> list, string subtype) where T : GameData
    {
      if (list == null)
      {
        return null;
      }

      //Performance saw in Xperia Z4
      int size = list.Count;
      for (int i = 0; i < size; i++)
      {
        T instance = list[i];
        if (instance != null)
        {
          // Clang/iOS doesn't seem to like dual conditionals
          string instanceSubtype = instance.subtype;
          if (instanceSubtype != null && instanceSubtype.Equals(subtype))
          {
            return instance;
          }
        }
      }

      return null;
    }

    public static T GetMold<T>(this List<T> list, string subtype) where T : JsonGameMold
    {
      if (list == null)
      {
        return null;
      }

      //Performance saw in Xperia Z4
      int size = list.Count;
      for (int i = 0; i < size; i++)
      {
        T instance = list[i];
        if (instance != null && instance.subtype != null && instance.subtype.Equals(subtype))
        {
          return instance;
        }
      }

      return null;
    }

    public static T Get<T>(this T[] array, string subtype) where T : JsonGameMold
    {
      //Performance saw in Xperia Z4
      int size = array.Length;
      for (int i = 0; i < size; i++)
      {
        T instance = array[i];
        if (instance != null && instance.subtype != null && instance.subtype.Equals(subtype))
        {
          return instance;
        }
      }

      return null;
    }

    public static int GetSafeArrayDimension(this object[] array, int defaultCapacity = 0)
    {
      if (array == null)
      {
        return defaultCapacity;
      }

      return array.Length;
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing matches, so callers must check for null; the
    /// result list is only created on the first hit.
    /// </summary>
    public static List<T> GetAll<T>(this List<T> list, string subtype) where T : GameData
    {
      List<T> result = null;

      for (int i = 0; i < list.Count; i++)
      {
        T instance = list[i];
        if (instance != null && instance.subtype != null && instance.subtype.Equals(subtype))
        {
          if (result == null)
          {
            result = new List<T>();
          }

          result.Add(instance);
        }
      }

      return result;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: each position from the end down to 1 swaps with a random
    /// index in [0, position], so for length 4 the draws are from 0..3, 0..2 and 0..1; empty and
    /// single-element arrays are left as they are.
    /// </summary>
    public static void Shuffle<T>(this T[] array)
    {
      if (array == null)
      {
        return;
      }

      var r = new Random();
      for (int shuffleCount = array.Length - 1; shuffleCount > 0; shuffleCount--)
      {
        int randomIndex = r.Next(shuffleCount + 1);
        T temp = array[shuffleCount];
        array[shuffleCount] = array[randomIndex];
        array[randomIndex] = temp;
      }
    }

    /// <summary>
    /// Walks from the last index down and removes an element when any other element equals it, so
    /// later copies go and the first occurrence stays: for [a, b, a] index 2 matches index 0 and is
    /// removed, leaving [a, b]. Index 0 is never visited because any duplicate of it sits later and
    /// is removed there. Cost is quadratic in the list length.
    /// </summary>
    public static void RemoveDuplicates<T>(this List<T> list)
    {
      //Go Down To Up, if something is worth replacing it's the older one.
      for (int i = list.Count - 1; i > 0; i--)
      {
        T element = list[i];

        for (int j = 0; j < list.Count; j++)
        {
          if (j == i)
          {
            continue;
          }

          T comparison = list[j];
          if (element.Equals(comparison))
          {
            //Remove The Oldest
            list.RemoveAt(i);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Sums only positive contributions, so zero and negative values are ignored: powers 5, -3 and
    /// 2 give 7; a null list gives 0.
    /// </summary>
    public static long GetCurrentPower<T>(this List<T> list) where T : IPowerContributor
    {
      if (list == null)
      {
        return 0L;
      }

      long power = 0L;

      int count = list.Count;
      for (int index = 0; index < count; index++)
      {
        T conferredPower = list[index];
        long localPower = conferredPower.GetCurrentPower();
        if (localPower > 0)
        {
          power += localPower;
        }
      }

      return power;
    }
  }
}
