// Stand-in for the game server: the HTTP listener on 127.0.0.1 that hands each request to its route.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dranera.PocketTroopers.Communication;

namespace GameServer
{
    /// <summary>
    /// A plain HTTP server bound to 127.0.0.1 on a free port. Requests are answered one at a time,
    /// so the handlers share the server's state without further locking.
    /// </summary>
    public sealed class GameServerHost : IDisposable
    {
        private readonly object gate = new object();
        private HttpListener listener;
        private Task loop;

        public GameServerHost(ServerState state = null)
        {
            State = state ?? new ServerState();
            Routes = new RouteTable();
            ServerRoutes.Register(this);
        }

        /// <summary>Raised with one line for every request answered.</summary>
        public event Action<string> Logged;

        public ServerState State { get; }

        public RouteTable Routes { get; }

        public int Port { get; private set; }

        /// <summary>Test hook: this many next requests are answered 503 Service Unavailable, as by a server in maintenance.</summary>
        public int UnavailableRequests { get; set; }

        /// <summary>Test hook: this many next requests (after any unavailable ones) are answered 500 with an InternalServerError error, as by a failing server.</summary>
        public int FailingRequests { get; set; }

        /// <summary>Client versions the server no longer serves: their API requests are answered NewClientAvailable. Empty unless a test retires one.</summary>
        public ISet<string> RetiredClientVersions { get; } = new HashSet<string>();

        /// <summary>The address the client's settings point at, e.g. http://127.0.0.1:50123 (no trailing slash).</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public void Start()
        {
            for (var attempt = 0; ; attempt++)
            {
                var port = FindFreePort();
                var candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException) when (attempt < 10)
                {
                    candidate.Close();
                    continue;
                }

                listener = candidate;
                Port = port;
                break;
            }

            loop = Task.Run(ListenAsync);
        }

        public void Dispose()
        {
            var current = listener;
            listener = null;
            if (current != null)
            {
                current.Close();
            }
        }

        private static int FindFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ListenAsync()
        {
            while (listener != null)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (listener == null || !listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = ReadRequest(context.Request);
            ServerResponse response;
            lock (gate)
            {
                if (UnavailableRequests > 0)
                {
                    response = new ServerResponse(503, string.Empty);
                    UnavailableRequests--;
                }
                else if (FailingRequests > 0)
                {
                    response = ServerErrors.Internal("The stand-in fails this request.");
                    FailingRequests--;
                }
                else if (RetiredClientVersions.Contains(request.Header(RequestHeaders.ClientVersion) ?? string.Empty))
                {
                    response = ServerErrors.Api(ApiErrorCode.NewClientAvailable, "This client version is no longer served.");
                }
                else
                {
                    response = Handle(request);
                }
            }

            Logged?.Invoke($"[server] {request.Method} {request.Path} -> {response.StatusCode}");
            try
            {
                var bytes = Encoding.UTF8.GetBytes(response.Body);
                context.Response.StatusCode = response.StatusCode;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The client went away; nothing to answer.
            }
        }

        /// <summary>Answers a request without HTTP; the listener calls it for every request.</summary>
        public ServerResponse Handle(ServerRequest request)
        {
            if (!Routes.TryMatch(request.Method, request.Path, out var handler, out var values))
            {
                return ServerResponse.NotFound("No route for " + request.Method + " " + request.Path);
            }

            request.RouteValues = values;
            try
            {
                return handler(request);
            }
            catch (Exception e)
            {
                Logged?.Invoke("[server] " + request.Method + " " + request.Path + " failed: " + e);
                return ServerErrors.Internal(e.Message);
            }
        }

        private static ServerRequest ReadRequest(HttpListenerRequest request)
        {
            string body;
            // The client's RestClient gzips large bodies and sends PUT/PATCH as POST with the method in a header.
            Stream input = request.InputStream;
            if (string.Equals(request.Headers[Dranera.Unity.Common.Networking.Rest.RestClient.ContentEncodingHeader], "gzip", StringComparison.OrdinalIgnoreCase))
            {
                input = new System.IO.Compression.GZipStream(input, System.IO.Compression.CompressionMode.Decompress);
            }

            using (var reader = new StreamReader(input, request.ContentEncoding ?? Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var key in request.QueryString.AllKeys.Where(k => k != null))
            {
                query[key] = request.QueryString[key];
            }

            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var key in request.Headers.AllKeys.Where(k => k != null))
            {
                headers[key] = request.Headers[key];
            }

            return new ServerRequest
            {
                Method = request.Headers[Dranera.Unity.Common.Networking.Rest.RestClient.MethodOverrideHeader] ?? request.HttpMethod,
                Path = request.Url.AbsolutePath,
                Query = query,
                Headers = headers,
                Body = body,
            };
        }
    }
}
