/*
 * Extends MessageReplyResult's thread, reply and case ids with a MarkedView flag.
 */
using System.Collections.Immutable;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class CreateMessageResult : MessageReplyResult
    {
        public bool MarkedView { get; set; }
    }
}
