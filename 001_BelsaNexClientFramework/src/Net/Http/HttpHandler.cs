/*
 * Turns each HttpRequestData into an HttpRequest task and adds it to a SimpleThreadPool owned by
 * this handler, whose thread count is fixed at construction. QueuedRequestCount reports the pool's
 * count, and Dispose releases the pool.
 */
namespace BelsaNex.ClientFramework.Net.Http {
    using System;
    using BelsaNex.ClientFramework.Net.Http.Common;
    using BelsaNex.ClientFramework.Threading.ThreadPool;
    public class HttpHandler : IHttpHandler, IDisposable {
        private SimpleThreadPool threadPool;
        private bool disposed = false;

        /// <summary>
        /// With no argument the pool gets one thread.
        /// </summary>
        public HttpHandler() : this(1) { }

        public HttpHandler(int threads) {
            threadPool = new SimpleThreadPool(threads);
        }

        /// <summary>
        /// Add http request to the queue
        /// </summary>
        /// <param name="requestData">The HttpRequestData instance</param>
        public void QueueHttpRequest(HttpRequestData requestData) {
            // The pool only sees the request as a threaded task.
            Threading.ThreadPool.IBaseThreadedTask request = new HttpRequest(requestData);
            threadPool.Add(request);
        }

        /// <summary>
        /// Count the current amount of requests waiting to be sent
        /// </summary>
        public int QueuedRequestCount() {
            // The count is whatever the pool reports.
            return threadPool.Count();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // Repeated Dispose calls do nothing after the first.
            if(disposed) return;
            if(disposing) {
                // The pool is only disposed on an explicit Dispose, not from the finalizer.
                threadPool.Dispose();
            }
            disposed = true;
        }

        ~HttpHandler() {
            Dispose(false);
        }

    }
}
