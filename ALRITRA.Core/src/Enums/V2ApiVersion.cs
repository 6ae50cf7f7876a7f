namespace ALRITRA.Core.Enums
{
    /// <summary>
    /// api-version values for the calls whose results carry their own Success and ErrorCode
    /// (IErrorResult/ISuccessResult). The name gives the API version, 4, and the app release that
    /// moved the call to it (4.8, 4.9, 4.10); the header only carries the API version, so all three
    /// send 4, the same version the token refresh sends.
    /// </summary>
    public static class V2ApiVersion
    {
        public const int V4_8 = 4;
        public const int V4_9 = 4;
        public const int V4_10 = 4;
    }
}
