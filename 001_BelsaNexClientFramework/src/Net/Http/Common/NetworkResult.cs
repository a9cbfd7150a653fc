/*
 * Possible outcomes of a network request: success, error, cancellation or timeout.
 */
namespace BelsaNex.ClientFramework.Net.Http.Common {
    public enum NetworkResult {
        Success, Error, Cancelled, TimedOut,
    }
}
