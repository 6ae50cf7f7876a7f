/*
 * Carries a reply for a thread: an auth token, the ThreadID and message text, plus a list of
 * MobileAttachment files and a list of integer vault file ids.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class NewReplyParam
    {
        public string AuthToken { get; set; }
        public int ThreadID { get; set; }
        public string Message { get; set; }
        public List<MobileAttachment> Files { get; set; }
        public List<int> VaultFiles { get; set; }
    }
}
