using System;
using System.IO;
using System.Net;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A response interface
    /// </summary>
    public interface IRestResponse : IDisposable
    {
        /// <summary>
        /// The status code
        /// </summary>
        HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Gets the response stream
        /// </summary>
        Stream GetResponseStream();
    }
}
