/*
 * Reports whether the coparent allows phone calls and video calls, each as a separate bool.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public class GetCoparentCallingSettingsResult : BaseApiRequestResult<GetCoparentCallingSettingsError>
    {
        public bool AllowsPhoneCalls { get; set; }

        public bool AllowsVideoCalls { get; set; }
    }
}
