/*
 * Pairs a Count with one list of messaging threads and implements IMessageThreadsPagedResultsDto.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.DTOs.Messaging
{
    public class MessageThreadsPagedResultsDto : IMessageThreadsPagedResultsDto
    {
        public int Count { get; set; }
        public List<Models.Messaging.MessagingThread> MessagingThreads { get; set; }
    }
}
