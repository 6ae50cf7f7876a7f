namespace ALRITRA.Core.Enums
{
    /// <summary>
    /// The api-version header value of a request, as plain int constants so callers pass them without
    /// a cast. The numbers are those of ALRITRA.Core.Models.ApiVersions.ApiVersion.
    /// </summary>
    public static class APIVersion
    {
        public const int V1 = 1;
        public const int V2 = 2;
    }
}
