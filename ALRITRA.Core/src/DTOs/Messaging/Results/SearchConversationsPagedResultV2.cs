/*
 * Returns a sequence of ConversationSearchResult items, plus an AllResultsLoaded flag that callers
 * can check.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class SearchConversationsPagedResultV2 : ApiRequestResult<IEnumerable<ConversationSearchResult>, SearchConversationsPagedResultError>
    {
        public bool AllResultsLoaded { get; set; }
    }
}
