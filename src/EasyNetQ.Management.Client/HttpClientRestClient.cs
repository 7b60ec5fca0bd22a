using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace EasyNetQ.Management.Client
{
    /// <summary>
    /// A REST Client based on HttpClient
    /// </summary>
    public class HttpClientRestClient : IRestRequest
    {
        private readonly Uri uri;
        private NetworkCredential credentials;
        private StringContent content;
        private HttpClient httpClient = new HttpClient();
        /// <summary>
        /// This is the method used when Method is never set.
        /// </summary>
        private string method = "GET";

        /// <summary>
        /// The REST Client based on HttpClient
        /// </summary>
        /// <param name="uri">The uri this client request</param>
        /// <param name="httpClient">The http client</param>
        public HttpClientRestClient(Uri uri, HttpClient httpClient)
        {
            this.uri = uri;
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Sets the credentials for this client
        /// </summary>
        public NetworkCredential Credentials
        {
            set { credentials = value; }
        }

        /// <summary>
        /// Sets the method for this request
        /// </summary>
        public string Method
        {
            set { method = value; }
        }

        /// <summary>
        /// Gets the response from the HTTP request
        /// </summary>
        public IRestResponse GetHttpResponse()
        {
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod(method), uri);
            // Credentials must be set first, or this throws NullReferenceException. The header is
            // built by hand, so "guest:guest" becomes "Basic Z3Vlc3Q6Z3Vlc3Q=".
            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                Base64Encode(credentials.UserName + ":" + credentials.Password));
            if (content != null) httpRequestMessage.Content = content;
            // Result blocks until the response arrives, and failures surface as
            // AggregateException. Error status codes return normally rather than throwing.
            return new HttpClientResponse(httpClient.SendAsync(httpRequestMessage).Result);
        }

        /// <summary>
        /// Encodes a plain text
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        /// Sets the content for the request
        /// </summary>
        public void SetContent(string body, string contentType)
        {
            // The body is held until GetHttpResponse, and a later call replaces it. The content
            // type gets a UTF-8 charset appended.
            content = new StringContent(body, Encoding.UTF8, contentType);
        }
    }
}
