/*
 * Anything that can generate its resources on request.
 */
namespace BelsaNex.ClientUnity.Data.Resource {
  public interface IResourceGenerator {
    void GenerateResources();
  }
}
