/*
 * Collects calling-setup state: the user's mobile phone info, terms and video flags that can be
 * null for unknown, the co-parent's call permissions, and permission and reminder flags.
 */
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Models.CallingSetup
{
    public class CallingSetupModel
    {
        public UserMobilePhoneInfo PhoneInfo { get; set; }
        public bool? HasAcceptedLatestTos { get; set; }
        public bool? AllowsVideoCalls { get; set; }
        public bool CoparentAllowsVideoCalls { get; set; }
        public bool CoparentAllowsPhoneCalls { get; set; }
        public bool HasPermissions { get; set; }
        public bool HasSentReminder { get; set; }
    }
}
