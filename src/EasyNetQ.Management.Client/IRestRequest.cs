using System.Net;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A request interface
    /// </summary>
    public interface IRestRequest
    {
        /// <summary>
        /// Credentials for this request
        /// </summary>
        NetworkCredential Credentials { set; }

        /// <summary>
        /// The method in which this request will be used
        /// </summary>
        string Method { set; }

        /// <summary>
        /// Gets the http response message
        /// </summary>
        IRestResponse GetHttpResponse();

        /// <summary>
        /// Sets the request content
        /// </summary>
        /// <param name="content">
        /// The string content
        /// </param>
        /// <param name="contentType">
        /// The content type
        /// </param>
        void SetContent(string content, string contentType); 
    }
}
