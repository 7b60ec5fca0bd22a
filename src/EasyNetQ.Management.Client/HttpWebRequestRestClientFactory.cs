using System;
using System.Security.Cryptography.X509Certificates;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    ///     An HTTP REST client factory that uses HttpWebRequest
    /// </summary>
    public class HttpWebRequestRestClientFactory : IRestClientFactory
    {
        /// <summary>
        ///     The client certificate to add to each request
        /// </summary>
        public X509Certificate ClientCertificate { get; set; }

        /// <summary>
        ///     The timeout for each individual request
        /// </summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>
        ///     An HTTP REST client factory that uses HttpWebRequest
        /// </summary>
        /// <param name="sslProtocol">
        ///     The SSL protocol
        /// </param>
        public HttpWebRequestRestClientFactory(System.Net.SecurityProtocolType sslProtocol)
        {
            // This sets a process-wide static, so it affects every HttpWebRequest in the process,
            // and the most recently constructed factory wins.
            System.Net.ServicePointManager.SecurityProtocol = sslProtocol;
        }

        /// <summary>
        ///     Creates a IRestRequest for the uri
        /// </summary>
        /// <param name="uri">
        ///     The uri to request
        /// </param>
        public IRestRequest Create(Uri uri)
        {
            // Timeout is read on each call, so changes apply to later requests. The cast drops
            // sub-millisecond parts: 2.5 s becomes 2500.
            return new HttpWebRequestRestClient(uri, ClientCertificate)
            {
                Timeout = (int)Timeout.TotalMilliseconds
            };
        }
    }
}
