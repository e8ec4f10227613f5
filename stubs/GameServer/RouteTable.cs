// Stand-in for the game server: the table of paths it answers, each a method, a path template and a handler.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public delegate ServerResponse RouteHandler(ServerRequest request);

    /// <summary>
    /// Maps a method and a path to a handler. Templates name their variable segments in braces,
    /// e.g. "/api/soldiers/{soldierId}/heal"; a request matches when every other segment is equal.
    /// </summary>
    public sealed class RouteTable
    {
        private readonly List<Route> routes = new List<Route>();

        public IReadOnlyList<Route> Routes => routes;

        public void Add(string method, string template, RouteHandler handler)
        {
            routes.Add(new Route(method.ToUpperInvariant(), Split(template), template, handler));
        }

        public bool TryMatch(string method, string path, out RouteHandler handler, out Dictionary<string, string> values)
        {
            var segments = Split(path);
            foreach (var route in routes)
            {
                if (route.Method == method.ToUpperInvariant() && route.TryMatch(segments, out values))
                {
                    handler = route.Handler;
                    return true;
                }
            }

            handler = null;
            values = null;
            return false;
        }

        private static string[] Split(string path)
        {
            return path.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        public sealed class Route
        {
            private readonly string[] segments;

            internal Route(string method, string[] segments, string template, RouteHandler handler)
            {
                Method = method;
                this.segments = segments;
                Template = template;
                Handler = handler;
            }

            public string Method { get; }

            public string Template { get; }

            public RouteHandler Handler { get; }

            internal bool TryMatch(string[] pathSegments, out Dictionary<string, string> values)
            {
                values = null;
                if (pathSegments.Length != segments.Length)
                {
                    return false;
                }

                var found = new Dictionary<string, string>();
                for (var i = 0; i < segments.Length; i++)
                {
                    var segment = segments[i];
                    if (segment.StartsWith("{") && segment.EndsWith("}"))
                    {
                        found[segment.Substring(1, segment.Length - 2)] = Uri.UnescapeDataString(pathSegments[i]);
                    }
                    else if (!string.Equals(segment, pathSegments[i], StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }

                values = found;
                return true;
            }
        }
    }
}
