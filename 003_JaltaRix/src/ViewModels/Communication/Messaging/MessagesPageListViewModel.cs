using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.ViewModels.Communication.Messaging
{
    /// <summary>
    /// One conversation row of the messages list, mapped from a MessagingThread (App.InitMapper).
    /// </summary>
    public class MessagesPageListViewModel : MessagingThread
    {
    }
}
