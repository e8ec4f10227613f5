// Stand-in for the game server: the API error answers (ResponseError with an ApiErrorCode) the client's operations read.
using Dranera.PocketTroopers.Communication;

namespace GameServer
{
    /// <summary>
    /// API errors: the client reads a ResponseError from a 409 (Conflict) or 500 answer and acts on its code.
    /// </summary>
    public static class ServerErrors
    {
        public const int Conflict = 409;
        public const int InternalServerError = 500;

        public static ServerResponse Api(ApiErrorCode code, string message)
        {
            return ServerResponse.Json(new ResponseError { Code = code, Message = message }, Conflict);
        }

        public static ServerResponse Internal(string message)
        {
            return ServerResponse.Json(new ResponseError { Code = ApiErrorCode.InternalServerError, Message = message }, InternalServerError);
        }
    }
}
