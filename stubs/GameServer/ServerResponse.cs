// Stand-in for the game server: the status code and JSON body that a route handler answers with.
using System;
using Dranera.PocketTroopers.Communication;

namespace GameServer
{
    /// <summary>An answer: an HTTP status code and a JSON body.</summary>
    public sealed class ServerResponse
    {
        public ServerResponse(int statusCode, string body)
        {
            StatusCode = statusCode;
            Body = body ?? string.Empty;
        }

        public int StatusCode { get; }

        public string Body { get; }

        public static ServerResponse Json(object content, int statusCode = 200)
        {
            return new ServerResponse(statusCode, ServerJson.Serialize(content));
        }

        /// <summary>A game operation's success: the content in a ResponseOk with the server's UTC time.</summary>
        public static ServerResponse Ok<T>(T content)
        {
            return Json(new ResponseOk<T> { ServerTime = DateTime.UtcNow, Content = content });
        }

        public static ServerResponse NotFound(string message)
        {
            return new ServerResponse(404, ServerJson.Serialize(message));
        }
    }
}
