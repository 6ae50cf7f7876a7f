namespace ALRITRA.Core.DTOs.AppVersion.Results
{
    /// <summary>
    /// Whether the asking build may still be used. Valid is only meaningful when Success is true.
    /// </summary>
    public class GetIsVersionValidResult : BaseApiRequestResult<GetIsVersionValidError>
    {
        public bool Valid { get; set; }
    }
}
