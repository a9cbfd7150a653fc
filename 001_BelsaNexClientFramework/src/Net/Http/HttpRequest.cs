/*
 * Runs one HTTP exchange synchronously on a pool thread, blocking on HttpClient's async calls, and
 * turns every outcome into an HttpResponse: the body on success, the status on failure, a timeout,
 * a cancel or an exception. Run and Cancel may be called from different threads and race. Both go
 * through Report, whose atomic flag lets only the first result reach the request data.
 */
namespace BelsaNex.ClientFramework.Net.Http {
    using System;
    using System.Net.Http;
    using System.Threading;
    using BelsaNex.ClientFramework.Log;
    using BelsaNex.ClientFramework.Net.Http.Common;
    using BelsaNex.ClientFramework.Threading.ThreadPool;

    /// <summary>
    /// One HTTP exchange run on a pool thread: a POST when the request has post data, else a GET.
    /// The outcome goes back through HttpRequestData.HandleResponse exactly once.
    /// </summary>
    public class HttpRequest : IBaseThreadedTask {
        /// <summary>
        /// Shared by all requests, with an infinite timeout, because each request sets its own
        /// limit through a linked token.
        /// </summary>
        private static readonly HttpClient client = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

        private readonly HttpRequestData requestData;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        /// <summary>
        /// 0 until a response is reported, then 1; changed only by Interlocked.Exchange.
        /// </summary>
        private int reported = 0;

        public HttpRequest(HttpRequestData requestData) {
            this.requestData = requestData;
        }

        public void Run() {
            HttpResponse response;
            try {
                // Cancelled by either Cancel or the timer. Sending and reading the body both use
                // this token, so the limit covers the whole exchange.
                using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token)) {
                    timeout.CancelAfter(requestData.timeout);
                    HttpRequestMessage message = new HttpRequestMessage(requestData.postData != null ? HttpMethod.Post : HttpMethod.Get, requestData.GetUri());
                    if (requestData.postData != null) {
                        message.Content = new ByteArrayContent(requestData.postData);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage result = client.SendAsync(message, timeout.Token).GetAwaiter().GetResult()) {
                        if (result.IsSuccessStatusCode) {
                            response = new HttpResponse(NetworkResult.Success, result.Content.ReadAsByteArrayAsync(timeout.Token).GetAwaiter().GetResult());
                        } else {
                            response = new HttpResponse(NetworkResult.Error, null, "HTTP " + (int) result.StatusCode + " " + result.ReasonPhrase);
                        }
                    }
                }
            } catch (OperationCanceledException e) {
                // Cancel and the timer both raise OperationCanceledException; the outer source
                // tells them apart. A Cancel mid-request gives Cancelled, while a fired timer
                // gives TimedOut.
                response = cancel.IsCancellationRequested ? HttpResponse.Cancelled : new HttpResponse(NetworkResult.TimedOut, e, "Timed out after " + requestData.timeout + " ms");
            } catch (Exception e) {
                FrameworkLogger.Warning("Http request failed: " + e.Message);
                response = new HttpResponse(NetworkResult.Error, e, e.Message);
            }
            Report(response);
        }

        public void Cancel() {
            cancel.Cancel();
            // Reports at once, even while Run is still blocked; Run's later Report is then
            // dropped.
            Report(HttpResponse.Cancelled);
        }

        private void Report(HttpResponse response) {
            // Exchange returns the old value, so only the first caller sees 0.
            if (Interlocked.Exchange(ref reported, 1) == 0) {
                requestData.HandleResponse(response);
            }
        }
    }
}
