/*
 * An SDK initialisation step that runs with loading state, ends through its events, and can be
 * aborted.
 */
namespace BelsaNex.ClientUnity.Loading {
  public interface ISDKInitProcess {
    event LoadEventComplete LoadingComplete;
    event LoadEventAborted LoadingAborted;

    void Execute(LoadingStateData state);

    void Abort();
  }
}
