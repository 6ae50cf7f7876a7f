/*
 * Carries a new thread's auth token, subject and message, nullable call log, video call and video
 * voicemail item ids, and lists of MobileAttachment files and vault file ids; the nullable ids can
 * be left out.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class NewThreadParam
    {
        public string AuthToken { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public int? CallLogItemID { get; set; }
        public int? VideoCallItemID { get; set; }
        public int? VideoVoicemailItemID { get; set; }
        public List<MobileAttachment> Files { get; set; }
        public List<int> VaultFiles { get; set; }
    }
}
