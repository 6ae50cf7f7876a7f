using JaltaRix.Helpers;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Messaging
{
    public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
    {
        private void CheckForCreatedConversation()
        {
            try
            {
                if (ViewModel.NewThread is null)
                    return;

                if (!MessagesCollectionView.IsVisible)
                {
                    EmptyMessage.IsVisible = false;
                    MessagesCollectionView.IsVisible = true;
                }

                if (!string.IsNullOrEmpty(ViewModel.NewThread.Subject))
                {
                    // Index 0 puts the new thread at the top, and selecting element 0 selects the
                    // thread just inserted.
                    ViewModel.MessagingThreads.Insert(0, ViewModel.NewThread);
                    MessagesCollectionView.SelectedItem = ViewModel.MessagingThreads[0];
                }

                // Cleared even when the subject is empty, so a thread is handled at most once; the
                // list is still revealed in that case.
                ViewModel.NewThread = null;
            }
            catch (System.Exception e)
            {
                // Errors are reported, not rethrown, so a failure here never breaks the page.
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
