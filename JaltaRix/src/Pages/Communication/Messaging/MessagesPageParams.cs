/*
 * Holds optional navigation targets for the messages page: a thread and a nullable item ID, both
 * null unless supplied.
 */
using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.Pages.Communication.Messaging
{
    public class MessagesPageParams
    {
        public MessagingThread NavigateToThread { get; set; }

        public int? NavigateToThreadItemID { get; set; }

        public MessagesPageParams(MessagingThread navigateToThread = null, int? navigateToThreadItemId = null)
        {
            NavigateToThread = navigateToThread;
            NavigateToThreadItemID = navigateToThreadItemId;
        }

        /// <summary>
        /// Argument-less calls bind here rather than to the defaulted constructor.
        /// </summary>
        public MessagesPageParams()
        {
        }
    }
}
