/*
 * Callback that adds one GameData item of type E.
 */
namespace BelsaNex.ClientUnity.Data {
  public delegate void AddMethod<E>(E item) where E : GameData;
}
