/*
 * Holds one page of threads in Issues, together with a ThreadCount and a SearchTerm.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class MessagingThreadPage
    {
        public List<MessagingThread> Issues { get; set; }
        public int ThreadCount { get; set; }
        public string SearchTerm { get; set; }
    }
}
