/*
 * Base for per-type factories registered in MoldManager: it keeps the type string, exposes Create
 * as the untyped CreateMold, and leaves converting a mold into a game object to subclasses.
 */
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
  public abstract class MoldCreator<T> : IMoldCreator<T>, IMoldCreator where T : JsonGameMold
  {
    protected readonly string type;

    public MoldCreator(string type)
    {
      this.type = type;
    }

    public string GetMoldType()
    {
      return this.type;
    }

    public abstract T Create();
    public abstract System.Type GetMoldClassType();

    public JsonGameMold CreateMold()
    {
      return Create();
    }

    public abstract GameData Convert(JsonGameMold mold);
  }
}
