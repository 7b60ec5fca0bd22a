/*
 * Parses the command line into a client kind, credentials, an HTTP method, a URL and an optional
 * JSON body, then sends one request through the chosen IRestClientFactory and prints the status
 * and body. Exit code 2 means bad arguments, 1 means the request threw, and 0 means a response
 * came back and was printed.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Authentication;
using EasyNetQ;
using EasyNetQ.Management.Client;

namespace Example
{
    /// <summary>
    /// Sends one request to the management HTTP API and prints the status and the body
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // This is printed before the arguments are checked, so it appears even when the usage
            // text follows.
            Console.WriteLine("Correlation id: " + CorrelationIdGenerator.GetCorrelationId());
            // At least five arguments are needed because args[4] is the URL, and the first must
            // name one of the two client kinds, so "curl" gets the usage text.
            if (args.Length < 5 || (args[0] != "httpclient" && args[0] != "webrequest"))
            {
                Console.WriteLine("usage: httpclient|webrequest user password method url [json-body]");
                return 2;
            }

            IRestClientFactory factory = args[0] == "webrequest"
                ? new HttpWebRequestRestClientFactory(SecurityProtocolType.SystemDefault)
                : new HttpClientRestClientFactory(SslProtocols.None);
            // This is set before Create, the same order Send in the tests follows.
            factory.Timeout = TimeSpan.FromSeconds(10);
            var request = factory.Create(new Uri(args[4]));
            request.Credentials = new NetworkCredential(args[1], args[2]);
            request.Method = args[3];
            // A sixth argument is sent as the JSON body, and any arguments after it are ignored.
            if (args.Length > 5) request.SetContent(args[5], "application/json");

            IRestResponse response;
            try
            {
                // With the webrequest client, an error status such as 404 also throws here (see
                // the tests), so it ends with exit code 1.
                response = request.GetHttpResponse();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return 1;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // Prints the numeric code and then the enum name, for example "201 Created".
                Console.WriteLine((int)response.StatusCode + " " + response.StatusCode);
                Console.WriteLine(reader.ReadToEnd());
            }
            return 0;
        }
    }
}
