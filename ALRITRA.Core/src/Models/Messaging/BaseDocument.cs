/*
 * Search document with an ID, text content, case, result type, sort date, creator, optional
 * key-value metadata and an optional new flag.
 */
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Messaging
{
    public class BaseDocument
    {
        /// <summary>
        /// ConversationSearchResult's message constructor parses this ID after its first character
        /// as an integer, so message documents need one leading character followed by digits.
        /// </summary>
        public string Id { get; set; }
        public string Content { get; set; }
        public int CaseID { get; set; }
        public SearchResultTypeEnum Type { get; set; }
        public DateTimeOffset DefaultSortDate { get; set; }
        public int CreatorID { get; set; }
        public List<Metadata> Metadata { get; set; }
        public bool? IsNew { get; set; }
    }

    public class Metadata
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
