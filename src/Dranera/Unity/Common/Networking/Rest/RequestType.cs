namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// HTTP method of a REST request. The upper-case names are second spellings of the same
    /// methods.
    /// </summary>
    public enum RequestType
    {
        Get = 0,
        Post = 1,
        POST = Post,
        Put = 2,
        PUT = Put,
        Patch = 3,
        PATCH = Patch,
        Delete = 4,
        DELETE = Delete
    }
}
