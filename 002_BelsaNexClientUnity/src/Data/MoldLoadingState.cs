/*
 * Mold loading progresses from unloaded through parsing to completed.
 */
namespace BelsaNex.ClientUnity.Data {
  public enum MoldLoadingState {
    Unloaded,
    Parsing,
    Completed,
  }
}
