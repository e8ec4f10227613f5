namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// HTTP status code of a response; None means no response was received. The upper-case and the
    /// mixed-case names are two spellings of the same codes.
    /// </summary>
    public enum HttpStatusCode
    {
        None = 0,
        NONE = None,
        OK = 200,
        BadRequest = 400,
        BAD_REQUEST = BadRequest,
        Unauthorized = 401,
        UNAUTHORIZED = Unauthorized,
        Forbidden = 403,
        FORBIDDEN = Forbidden,
        NotFound = 404,
        NOT_FOUND = NotFound,
        Conflict = 409,
        CONFLICT = Conflict,
        InternalServerError = 500,
        INTERNAL_SERVER_ERROR = InternalServerError,
        ServiceUnavailable = 503,
        SERVICE_UNAVAILABLE = ServiceUnavailable
    }
}
