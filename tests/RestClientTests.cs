/*
 * Runs both IRestClientFactory implementations against a Listener and checks what reaches the
 * server and what comes back. Send builds a request the same way for either client, with guest
 * credentials and an optional JSON body, and Read drains the response body. The tests show where
 * the clients differ: HttpClient sends credentials up front and returns error statuses as
 * responses, while HttpWebRequest waits for a 401 challenge and throws WebException on 404.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using EasyNetQ.Management.Client;
using Xunit;

namespace Tests
{
    public class RestClientTests
    {
        private const string Json = "{\"max-queues\":10}";
        /// <summary>
        /// This is the Authorization value the tests expect to see for the credentials that Send
        /// sets.
        /// </summary>
        private const string GuestBasic = "Basic Z3Vlc3Q6Z3Vlc3Q=";

        private static IRestClientFactory HttpClientFactory() => new HttpClientRestClientFactory(SslProtocols.None);

        private static IRestClientFactory WebRequestFactory() =>
            new HttpWebRequestRestClientFactory(SecurityProtocolType.SystemDefault);

        private static IRestResponse Send(IRestClientFactory factory, Uri uri, string method, string body,
            int timeoutMilliseconds = 5000)
        {
            // The timeout is set on the factory before Create, so the request it builds uses it,
            // and the 5000 ms default keeps a stuck test short.
            factory.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
            var request = factory.Create(uri);
            request.Credentials = new NetworkCredential("guest", "guest");
            request.Method = method;
            // A null body sends no content, as in the GET tests.
            if (body != null) request.SetContent(body, "application/json");
            return request.GetHttpResponse();
        }

        private static string Read(IRestResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static string Created(Listener.Arrival arrival, HttpListenerResponse response)
        {
            response.StatusCode = 201;
            return "created";
        }

        [Fact]
        public void HttpClient_request_sends_basic_credentials_method_and_json_body()
        {
            using (var listener = new Listener(Created))
            {
                using (var response = Send(HttpClientFactory(), listener.Uri, "PUT", Json))
                {
                    Assert.Equal(HttpStatusCode.Created, response.StatusCode);
                    Assert.Equal("created", Read(response));
                }
                // HttpClient sends the credentials on the first request, so exactly one arrival is
                // recorded, and its content type carries a charset=utf-8 suffix that
                // HttpWebRequest does not add.
                Assert.Equal(new Listener.Arrival("PUT", GuestBasic, "application/json; charset=utf-8", Json),
                    Assert.Single(listener.Arrivals));
            }
        }

        [Fact]
        public void HttpWebRequest_answers_the_basic_challenge_with_credentials_method_and_json_body()
        {
            using (var listener = new Listener((arrival, response) =>
                   {
                       // Any request without credentials gets a 401 with a Basic challenge, and
                       // the retry that carries them is answered as created.
                       if (arrival.Authorization != null) return Created(arrival, response);
                       response.StatusCode = 401;
                       response.AddHeader("WWW-Authenticate", "Basic realm=\"RabbitMQ Management\"");
                       return "";
                   }))
            {
                using (var response = Send(WebRequestFactory(), listener.Uri, "PUT", Json))
                {
                    Assert.Equal(HttpStatusCode.Created, response.StatusCode);
                    Assert.Equal("created", Read(response));
                }
                var arrivals = listener.Arrivals.ToArray();
                // The first arrival has no Authorization and gets the challenge, and the second is
                // the retry with credentials and the same body.
                Assert.Equal(2, arrivals.Length);
                Assert.Null(arrivals[0].Authorization);
                Assert.Equal(new Listener.Arrival("PUT", GuestBasic, "application/json", Json), arrivals[1]);
            }
        }

        [Fact]
        public void Not_found_is_a_status_from_HttpClient_and_a_WebException_from_HttpWebRequest()
        {
            using (var listener = new Listener((arrival, response) =>
                   {
                       response.StatusCode = 404;
                       return "Not Found";
                   }))
            {
                using (var response = Send(HttpClientFactory(), listener.Uri, "GET", null))
                {
                    Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
                }
                // HttpWebRequest throws instead, and the 404 is reached through the exception's
                // response.
                var error = Assert.Throws<WebException>(() => Send(WebRequestFactory(), listener.Uri, "GET", null));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
            }
        }

        [Fact]
        public void Timeout_ends_a_request_that_is_never_answered()
        {
            using (var listener = new Listener(null))
            {
                var clock = Stopwatch.StartNew();
                // HttpClient reports its timeout as an AggregateException that wraps
                // TaskCanceledException, while HttpWebRequest throws a WebException with status
                // Timeout.
                var failure = Assert.Throws<AggregateException>(() => Send(HttpClientFactory(), listener.Uri, "GET", null, 500));
                Assert.IsType<TaskCanceledException>(failure.InnerException);
                var error = Assert.Throws<WebException>(() => Send(WebRequestFactory(), listener.Uri, "GET", null, 500));
                Assert.Equal(WebExceptionStatus.Timeout, error.Status);
                // Both 500 ms timeouts together must finish well under 10 seconds, which shows
                // that the set timeout ended each request.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), clock.Elapsed.ToString());
            }
        }
    }
}
