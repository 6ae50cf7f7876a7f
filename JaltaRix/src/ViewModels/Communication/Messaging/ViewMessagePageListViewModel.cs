using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.ViewModels.Communication.Messaging
{
    /// <summary>
    /// One entry of a conversation, mapped from a MessagingThreadItem (App.InitMapper); Position
    /// puts it on the left or right side of the list.
    /// </summary>
    public class ViewMessagePageListViewModel : MessagingThreadItem
    {
        public ListViewPosition Position { get; set; }
    }
}
