/*
 * Starts an HttpListener on a free loopback port and, when it is given an answer function, serves
 * requests on a background task. Each request is read into an Arrival, queued in Arrivals, then
 * passed with the response to the answer function, whose returned string becomes the UTF-8 body.
 * Dispose aborts the listener, so GetContext throws and the serving loop returns.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// An HttpListener on 127.0.0.1 that records each request and answers it through a handler.
    /// Without a handler it never answers.
    /// </summary>
    public sealed class Listener : IDisposable
    {
        public sealed record Arrival(string Method, string Authorization, string ContentType, string Body);

        private readonly HttpListener listener = new HttpListener();
        public readonly ConcurrentQueue<Arrival> Arrivals = new ConcurrentQueue<Arrival>();
        public Uri Uri { get; }

        public Listener(Func<Arrival, HttpListenerResponse, string> answer)
        {
            // Binding to port 0 lets the OS pick a free port, which is read and then released so
            // that the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Uri = new Uri($"http://127.0.0.1:{port}/api/vhosts/demo");
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // With a null answer nothing calls GetContext, so requests connect but get no
            // response, and the timeout test relies on this.
            if (answer != null) Task.Run(() => Serve(answer));
        }

        private void Serve(Func<Arrival, HttpListenerResponse, string> answer)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                var request = context.Request;
                var arrival = new Arrival(request.HttpMethod, request.Headers["Authorization"],
                    request.ContentType, new StreamReader(request.InputStream).ReadToEnd());
                Arrivals.Enqueue(arrival);
                var body = Encoding.UTF8.GetBytes(answer(arrival, context.Response));
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Abort();
        }
    }
}
