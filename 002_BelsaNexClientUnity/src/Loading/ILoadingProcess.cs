/*
 * A retryable loading step that runs on LoadingStateData, can be aborted, and ends through
 * LoadingComplete or LoadingAborted.
 */
namespace BelsaNex.ClientUnity.Loading {
  public interface ILoadingProcess : IRetryable<LoadingStateData> {
    event LoadEventComplete LoadingComplete;
    event LoadEventAborted LoadingAborted;

    void Execute(LoadingStateData state);

    void Abort();

    LoadingState GetState();
  }
}
