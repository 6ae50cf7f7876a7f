namespace ALRITRA.Core.DTOs.AppVersion.Requests
{
    /// <summary>
    /// The app's display version and build number, sent as query parameters to ask whether this build
    /// may still be used.
    /// </summary>
    public class GetIsVersionValidRequest
    {
        /// <summary>
        /// Display version, e.g. 1.5.5
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Build number, e.g. 400
        /// </summary>
        public string BuildCode { get; set; }

        /// <summary>
        /// The parameterless constructor lets serializers create the object.
        /// </summary>
        public GetIsVersionValidRequest() { }

        public GetIsVersionValidRequest(string appVersion, string buildCode)
        {
            AppVersion = appVersion;
            BuildCode = buildCode;
        }
    }
}
