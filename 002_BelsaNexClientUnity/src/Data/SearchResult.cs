/*
 * Callback that receives an object that was found.
 */
namespace BelsaNex.ClientUnity.Data {
  public delegate void SearchResult<T>(T foundObject);
}
