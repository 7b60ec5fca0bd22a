using System.IO;
using System.Net;
using System;
using System.Security.Cryptography.X509Certificates;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// An REST client based on HttpWebRequest
    /// </summary>
    public class HttpWebRequestRestClient : IRestRequest
    {
        private readonly HttpWebRequest request;

        /// <summary>
        /// An REST client based on HttpWebRequest
        /// </summary>
        /// <param name="uri">The request url</param>
        /// <param name="clientCertificate">The client certificate to add with the request</param>
        public HttpWebRequestRestClient(Uri uri, X509Certificate clientCertificate)
        {
            // The cast holds only for http and https URIs. Other schemes make WebRequest return
            // another type, and the cast throws InvalidCastException.
            request = (HttpWebRequest)WebRequest.Create(uri);
            if (clientCertificate != null)
            {
                request.ClientCertificates.Add(clientCertificate);
            }
            // After the first authenticated request, later requests to the same path send
            // credentials without waiting for a 401 challenge.
            request.PreAuthenticate = true;
        }

        /// <summary>
        /// Sets the credentials
        /// </summary>
        public NetworkCredential Credentials
        {
            set { request.Credentials = value; }
        }

        /// <summary>
        /// Sets the timeout
        /// </summary>
        public int Timeout
        {
            // One value covers both the response wait and each stream read or write.
            set { request.Timeout = request.ReadWriteTimeout = value; }
        }

        /// <summary>
        /// Gets the Response from the request
        /// </summary>
        public IRestResponse GetHttpResponse()
        {
            // GetResponse throws WebException for error status codes instead of returning them.
            return new HttpWebRequestResponse((HttpWebResponse)request.GetResponse());
        }

        /// <summary>
        /// Sets the request content
        /// </summary>
        public void SetContent(string content, string contentType)
        {
            request.ContentType = contentType;
            // Obtaining the request stream freezes the headers, so set Method before calling this.
            // Disposing the writer closes the stream and ends the body.
            using (var bodyStream = request.GetRequestStream())
            using (var streamWriter = new StreamWriter(bodyStream))
            {
                streamWriter.Write(content);
            }
        }

        /// <summary>
        /// Sets the method for this request
        /// </summary>
        public string Method
        {
            set { request.Method = value; }
        }
    }
}
