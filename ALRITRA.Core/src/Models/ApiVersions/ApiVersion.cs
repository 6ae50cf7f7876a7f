namespace ALRITRA.Core.Models.ApiVersions
{
    /// <summary>
    /// The API version number a request goes to; callers cast it to int, so the values are the numbers.
    /// </summary>
    public enum ApiVersion
    {
        V1 = 1,
        V2 = 2
    }
}
