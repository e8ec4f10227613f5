// Stand-in for the game server: one HTTP request as the route handlers see it.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>A request that reached a route: method, path, query, headers, body and the path's named values.</summary>
    public sealed class ServerRequest
    {
        public string Method { get; init; }

        public string Path { get; init; }

        public IReadOnlyDictionary<string, string> Query { get; init; }

        public IReadOnlyDictionary<string, string> Headers { get; init; }

        public string Body { get; init; }

        /// <summary>The values of the route template's {names}, e.g. "version" for /services/serverurl/{version}.</summary>
        public IReadOnlyDictionary<string, string> RouteValues { get; set; }

        public string Header(string name)
        {
            return Headers != null && Headers.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The body read as JSON, or null when it is empty or not of that shape.</summary>
        public T ReadBody<T>()
            where T : class
        {
            try
            {
                return string.IsNullOrEmpty(Body) ? null : ServerJson.Deserialize<T>(Body);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public string QueryValue(string name)
        {
            return Query != null && Query.TryGetValue(name, out var value) ? value : null;
        }
    }
}
