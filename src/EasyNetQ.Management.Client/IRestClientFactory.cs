using System;
using System.Security.Cryptography.X509Certificates;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    ///     An interface that can be implemented to provide your own client
    /// </summary>
    public interface IRestClientFactory
    {
        /// <summary>
        ///     Creates an IRestRequest
        /// </summary>
        /// <param name="uri">
        ///     The uri to create this request for
        /// </param>
        IRestRequest Create(Uri uri);

        /// <summary>
        ///     The client certificate to add to each request
        /// </summary>
        X509Certificate ClientCertificate { set; }

        /// <summary>
        ///     The timeout for each individual request
        /// </summary>
        TimeSpan Timeout { get; set; }
    }
}
