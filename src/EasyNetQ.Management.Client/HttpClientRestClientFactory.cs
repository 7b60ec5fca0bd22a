using System;
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A HTTP REST client factory using HttpClient
    /// </summary>
    public class HttpClientRestClientFactory : IRestClientFactory
    {
        private HttpClient httpClient;
        private readonly SslProtocols sslProtocol;

        /// <summary>
        ///     The client certificate to add to each request
        /// </summary>
        public X509Certificate ClientCertificate { get; set; }

        /// <summary>
        ///     The timeout for each individual request
        /// </summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// A HTTP REST client factory using HttpClient
        /// </summary>
        /// <param name="sslProtocol">
        ///     THe SSL protocol
        /// </param>
        public HttpClientRestClientFactory(SslProtocols sslProtocol)
        {
            this.sslProtocol = sslProtocol;
        }

        /// <summary>
        /// Creates a new IRestRequest for the uri
        /// </summary>
        public IRestRequest Create(Uri uri)
        {
            // A single HttpClient is built on the first Create and shared by every request.
            // ClientCertificate and Timeout are read only here, so later changes are ignored.
            if (httpClient == null)
            {
                var handler = new HttpClientHandler();
                if (ClientCertificate != null)
                {
                    // Manual is needed for the ClientCertificates collection to be used.
                    handler.ClientCertificateOptions = ClientCertificateOption.Manual;
                    handler.ClientCertificates.Add(ClientCertificate);
                }
                handler.SslProtocols = sslProtocol;
                // Requests always go direct, ignoring any system proxy.
                handler.UseProxy = false;
                handler.Proxy = null;

                httpClient = new HttpClient(handler);
                // Timeout must be positive or InfiniteTimeSpan before the first Create. A zero
                // value makes HttpClient throw ArgumentOutOfRangeException.
                httpClient.Timeout = Timeout;
            }
            return new HttpClientRestClient(uri, httpClient);
        }
    }
}
