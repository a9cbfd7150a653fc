/*
 * Defers turning a mold into its game object until first requested, then caches the object.
 */
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientUnity.Data
{
  public class LazyInstance<T, E> where T : GameData where E : JsonGameMold
  {
    private readonly LazyMold<E> moldWrapper;

    private T instance;
    private E mold;

    public LazyInstance(LazyMold<E> moldWrapper)
    {
      this.moldWrapper = moldWrapper;
    }

    public LazyInstance(E mold)
    {
      this.mold = mold;
    }

    /// <summary>
    /// The mold comes from the direct field or else the wrapper, and the creator from the mold's
    /// type string. Any failure, including a cast to T that throws, returns null and leaves
    /// instance unset, so the next call tries again.
    /// </summary>
    public T GetInstance()
    {
      if (instance == null)
      {
        E localMold = this.mold != null ? this.mold : moldWrapper.GetMold();
        if (localMold == null)
        {
          FrameworkLogger.Warning("Unable to get instance as there is no mold");
          return null;
        }

        IMoldCreator moldCreator = MoldManager.Get().GetMoldCreator(localMold.type);
        if (moldCreator == null)
        {
          FrameworkLogger.Warning("Unable to get instance as there is no mold creator");
          return null;
        }

        try
        {
          instance = (T)moldCreator.Convert(localMold);
        }
        catch (System.Exception e)
        {
          FrameworkLogger.Exception(e);
        }
      }

      return instance;
    }
  }
}
