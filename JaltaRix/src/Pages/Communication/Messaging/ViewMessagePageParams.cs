/*
 * Holds a parent MessagesPage, a thread ID and an optional subject as settable properties, filled
 * by either constructor.
 */
namespace JaltaRix.Pages.Communication.Messaging
{
    public class ViewMessagePageParams
    {
        public MessagesPage Parent { get; set; }
        public int ThreadID { get; set; }
        public string ThreadSubject { get; set; }
        public ViewMessagePageParams(MessagesPage parent, int threadID, string threadSubject = null)
        {
            Parent = parent;
            ThreadID = threadID;
            ThreadSubject = threadSubject;
        }
        /// <summary>
        /// Leaves Parent and ThreadSubject null and ThreadID zero until the setters assign them.
        /// </summary>
        public ViewMessagePageParams()
        {
        }
    }
}
