using System.IO;
using System.Net;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A response interface for a HttpWebRequest
    /// </summary>
    public class HttpWebRequestResponse : IRestResponse
    {
        private readonly HttpWebResponse response;

        /// <summary>
        /// A response interface for a HttpWebRequest
        /// </summary>
        public HttpWebRequestResponse(HttpWebResponse response)
        {
            // The wrapper takes ownership, and disposing it releases the connection.
            this.response = response;
        }

        /// <summary>
        /// Gets the status code
        /// </summary>
        public HttpStatusCode StatusCode
        {
            get { return response.StatusCode; }
        }

        /// <summary>
        /// Disposes the underlying native resources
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
            // This stream belongs to the response. Read it fully before Dispose, which closes it.
            return response.GetResponseStream();
        }
    }
}
