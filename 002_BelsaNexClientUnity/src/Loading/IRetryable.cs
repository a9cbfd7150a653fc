/*
 * Retry contracts, with or without a state argument, that each report a maximum retry count.
 */
namespace BelsaNex.ClientUnity.Loading {
  public interface IRetryable {

    void Retry();

    int GetMaxRetries();
  }

  public interface IRetryable<T> {

    void Retry(T state);

    int GetMaxRetries();
  }
}
