/*
 * Shows a paged list of messages from the view model, loading them when the page appears and
 * fetching more once the user scrolls to the final item. A tapped new-message notification reloads
 * the list. OnAppearing and OnDisappearing attach and detach the scroll and notification handlers
 * as a pair, and leaving the page also saves drafts.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Services;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Messaging
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
	{
		#region Fields

		private readonly ICommunicationService _communicationService;
		/// <summary>
		/// Read once from the params, so when set, every appearance of this page instance reloads
		/// the messages.
		/// </summary>
		private readonly bool _shouldRefresh;

		#endregion Fields

		#region Constructor and Destructor

		public MessagesPage(MessagesPageParams messagesPageParams) : base(messagesPageParams)
		{
			InitializeComponent();

			_communicationService = DependencyService.Resolve<ICommunicationService>();
			_shouldRefresh = messagesPageParams.NeedToRefresh;

			MessagesCollectionView.RemainingItemsThreshold = 10;
		}

		#endregion Constructor and Destructor

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			// The messages load on the first visit, and again when the params ask for a refresh.
			// The scroll and notification handlers are attached on every visit, as OnDisappearing
			// detaches them on every visit.
			if (_shouldRefresh || ViewModel.Messages.Count == 0)
			{
				await ViewModel.RefreshMessagesAsync().ConfigureAwait(false);

				// Tracked only after a refresh finishes, not on visits that reuse already loaded
				// messages.
				AppEventTracking.CommunicationMessages();
			}

			MessagesCollectionView.Scrolled += OnCollectionViewScrolled;
			NotificationCenter.Current.NotificationTapped += OnNotificationTapped;
		}

		protected override async void OnDisappearing()
		{
			MessagesCollectionView.Scrolled -= OnCollectionViewScrolled;
			NotificationCenter.Current.NotificationTapped -= OnNotificationTapped;

			await ViewModel.SaveDraftsAsync();
		}

		#region Methods

		private async void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
		{
			// More are loaded only when the last item is on screen and no load is running; with 20
			// messages, index 19 must be visible.
			if (e.LastVisibleItemIndex != ViewModel.Messages.Count - 1
		      || ViewModel.ActivityState == ViewModelActivityState.LoadingMore)
			{
				return;
			}

			await ViewModel.LoadMoreMessagesAsync().ConfigureAwait(false);
		}

		private async void OnNotificationTapped(object sender, NotificationTappedEventArgs e)
		{
			// Other notification types are ignored.
			if (e.NotificationType == NotificationType.NewMessage)
			{
				await ViewModel.RefreshMessagesAsync().ConfigureAwait(false);
			}
		}

		#endregion Methods
	}
}
