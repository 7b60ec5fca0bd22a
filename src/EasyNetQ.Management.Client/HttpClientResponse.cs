using System.IO;
using System.Net;
using System.Net.Http;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A response for a HttpClient based request
    /// </summary>
    public class HttpClientResponse : IRestResponse
    {
        private readonly HttpResponseMessage response;

        /// <summary>
        /// A response for a HttpClient based request
        /// </summary>
        public HttpClientResponse(HttpResponseMessage response)
        {
            this.response = response;
        }

        /// <summary>
        /// Gets the status code
        /// </summary>
        public HttpStatusCode StatusCode
        {
            // Error codes such as 404 arrive here without an exception being thrown.
            get { return response.StatusCode; }
        }

        /// <summary>
        /// Disposed the underlying native resources
        /// </summary>
        public void Dispose()
        {
            response.Dispose();
        }

        /// <summary>
        /// Gets the response stream
        /// </summary>
        public Stream GetResponseStream()
        {
            // Result blocks the caller until the stream is ready. The stream belongs to the
            // response, so disposing the response closes it.
            return response.Content.ReadAsStreamAsync().Result;
        }
    }
}
