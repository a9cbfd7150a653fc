/*
 * Accepts HTTP requests for sending; the HTTP command handler queues through it.
 */
using System;
using BelsaNex.ClientFramework.Net.Http.Common;

namespace BelsaNex.ClientFramework.Net.Http {
    public interface IHttpHandler : IDisposable {
        void QueueHttpRequest( HttpRequestData requestData );
    }
}
