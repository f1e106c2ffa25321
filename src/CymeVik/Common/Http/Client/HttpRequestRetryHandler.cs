/*
 * Sends each request through the inner handler up to a fixed number of attempts, waiting a fixed
 * delay between them. An attempt returns at once on success or on any status other than 503 or
 * 500. Those two statuses, and exceptions with a SocketException in their inner chain, lead to
 * another attempt.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace CymeVik.Common.Http.Client {
    public class HttpRequestRetryHandler: DelegatingHandler {
        readonly int _retryCount;
        readonly int _waitMilliseconds;

        public HttpRequestRetryHandler(int retryCount, int waitMilliseconds) {
            _retryCount = retryCount;
            _waitMilliseconds = waitMilliseconds;
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
            HttpResponseMessage response = null;
            int count = 0;

            // The count is total attempts, not extra retries: with 3 the request is sent at most
            // three times, and with 0 or less it is never sent.
            while(count < _retryCount) {
                try {
                    response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

                    if(response.IsSuccessStatusCode) {
                        return response;
                    }

                    // if service unavailable or server error retry
                    if(response.StatusCode == HttpStatusCode.ServiceUnavailable || response.StatusCode == HttpStatusCode.InternalServerError) {
                        await Task.Delay(_waitMilliseconds, cancellationToken).ConfigureAwait(false);
                    } else {
                        return response;
                    }
                } catch(Exception e) when(IsNetworkError(e)) {
                    await Task.Delay(_waitMilliseconds, cancellationToken).ConfigureAwait(false);
                }

                count++;
            }

            // Null when no attempt produced a response; otherwise the most recent 503 or 500
            // response.
            return response;
        }

        /// <summary>
        /// Walks the InnerException chain recursively, so a SocketException wrapped at any depth
        /// still counts.
        /// </summary>
        static bool IsNetworkError(Exception exception) {
            if(exception is SocketException) {
                return true;
            }

            // check inner exception
            return exception.InnerException != null && IsNetworkError(exception.InnerException);
        }
    }
}
