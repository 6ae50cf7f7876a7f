/*
 * Shows the money transfer landing page: a list built from transfers, requests, scheduled payments
 * and wallet transfers held in a shared MoneyTransferManager, plus search, type and date filter
 * pills, warning banners and notices. The constructor and every OnAppearing call recompute the
 * read-only warning and the funding notice from the manager. The first appearance builds the list
 * from data the manager already holds, and later reloads run only when a memory-cache flag asks
 * for them. RefreshCollectionView fetches the four lists one after another, each Handle method
 * copies a successful result into the manager, and LoadCollectionViewData then sorts, filters and
 * updates the notice layouts. Most view changes are marshaled to the main thread because loading
 * runs on background tasks.
 */
using FFImageLoading;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Pages.MoneyTransfer.Requests;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoneyTransferPage : BaseContentPage
	{
		/// <summary>
		/// Both services are resolved from Startup.ServiceProvider in the constructor rather than
		/// passed in, so they stay null if that resolution throws.
		/// </summary>
		private readonly MoneyTransferApiService _moneyTransferApiService;
		private readonly BadgeCountManager _badgeCountService;

		/// <summary>
		/// Set after the first LoadValidCustomerView call, so the list is built from cached manager
		/// data only once per page instance.
		/// </summary>
		bool IsFirstLoadComplete { get; set; }
		MoneyTransferManager MtManager { get; set; }

		/// <summary>
		/// When this is null, UpdateUpcomingScheduledPaymentsLayout hides the upcoming payments
		/// banner.
		/// </summary>
		ListViewModel UpcomingPaymentViewModel { get; set; }

		bool DateFilterEnabled { get; set; }
		/// <summary>
		/// ShowDateFilterPill rewrites the pill label only when both the start and the end have
		/// values.
		/// </summary>
		DateTimeOffset? DateFilterStart { get; set; }
		DateTimeOffset? DateFilterEnd { get; set; }

		bool SearchFilterEnabled { get; set; }
		string SearchFilterTerm { get; set; }

		bool TypeFilterEnabled { get; set; }
		/// <summary>
		/// Read by ShowTypeFilterPill for the pill text and by UpdateUnseenRequestsLayouts, which
		/// drops the filter when it is NewRequests and nothing unseen remains.
		/// </summary>
		public MoneyTransferFilterType FilterType { get; set; }
		public ActivitySortDirection SortDirection { get; set; }
		/// <summary>
		/// Starts as an empty list, so UpdateUnseenRequestsLayouts can scan it before any data has
		/// loaded and finds a count of zero.
		/// </summary>
		List<ListViewModel> CollectionViewModels { get; set; } = new List<ListViewModel>();

		public MoneyTransferPage(MoneyTransferManager mtManager) : base(true, false)
		{
			try
			{
				_moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
				_badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();

				// Must run before UpdateReadOnlyState and UpdateFundingSourceMessage, which write
				// directly to named XAML views such as WarningLabel and FundingNoticeLayout.
				this.InitializeComponent();

				// MtManager has to be assigned before the two update calls below, since both read
				// it.
				MtManager = mtManager;
				SortDirection = ActivitySortDirection.Descending;

				UpdateReadOnlyState();
				UpdateFundingSourceMessage();
			}
			catch (Exception ex)
			{
				// The exception is reported and swallowed, so the page can still be shown with
				// only part of this setup done.
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Declared async void as an override. The whole body is wrapped in try so an exception is
		/// reported rather than escaping the event.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();

			try
			{
				// Repeated on every appearance so that changes made to MtManager on pushed pages,
				// such as FundingSourcesPage, show up when the user returns.
				UpdateReadOnlyState();
				UpdateFundingSourceMessage();

				// The first appearance shows whatever data MtManager already holds without an API
				// call; later reloads come only through the refresh flag.
				if (!IsFirstLoadComplete)
				{
					LoadValidCustomerView();

					IsFirstLoadComplete = true;
				}

				// The "refreshMoneyTransfers" cache flag is cleared before the reload starts, so
				// one set of the flag triggers at most one background refresh even if the page
				// appears again while it runs.
				var refreshRequired = App.GetMemoryCache<bool>("refreshMoneyTransfers");
				if (refreshRequired)
				{
					App.SetMemoryCache("refreshMoneyTransfers", false);

					// Fire and forget the API calls
					BackgroundTaskHelper.TryRun(async () =>
					{
						// ConfigureAwait(false) lets the rest of the refresh continue off the UI
						// thread, which is why the helpers it calls marshal their view changes
						// themselves.
						await RefreshCollectionView()
						.ConfigureAwait(false);
					});
				}

				// A negative balance on either side, or a lock flag set by the server, replaces
				// the whole navigation root with the lockout page. This runs on every appearance,
				// so returning to this page re-checks the balance.
				if (MtManager.Coparent.HasNegativeBalance ||
					MtManager.Customer.Balance.CurrentBalance.Value < 0 ||
					MtManager.Customer.Balance.NegativeBalance != null && MtManager.Customer.Balance.NegativeBalance.LockCustomer)
				{
					SetRootNavigationPage(new NegativeDwollaBalanceLockoutPage(MtManager));
				}

				// Fire and forget 
				BackgroundTaskHelper.TryRun(async () =>
				{
					// The payments badge count is refreshed on every appearance, whether or not
					// the list was reloaded.
					await _badgeCountService.UpdatePaymentsBadgeCountAsync();
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// A count of zero hides the notice. The label text is still rewritten, so it reads "(0)"
		/// while hidden.
		/// </summary>
		private void SetNewRequestsNoticeCount(int count)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				NewRequestsNoticeLayout.IsVisible = count > 0;
				NewRequestsNoticeLabel.Text = $"You have new requests ({count})";
			});
		}

		private void ShowMoneyTransfersLayout()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				PageLoadingIndicator.IsVisible = false;
				MoneyTransfersLayout.IsVisible = true;
			});
		}

		#region Load List & Search List

		/// <summary>
		/// Hides the list and shows the loading indicator, then awaits the four API calls in
		/// sequence. If any call throws, LoadCollectionViewData is skipped and the indicator stays
		/// visible until a later load.
		/// </summary>
		private async Task RefreshCollectionView()
		{
			try
			{
				SetCollectionViewIsVisible(false);
				SetCollectionLoadingIndicatorIsVisible(true);

				// Each handler's bool result is ignored here. A failed call leaves the matching
				// MtManager list as it was, so the list is rebuilt from a mix of fresh and older
				// data.
				HandleGetTransfersResults(
					await _moneyTransferApiService.GetTransfersAsync());

				HandleGetRequestsResults(
					await _moneyTransferApiService.GetTransferRequestsAsync());

				HandleGetScheduledPayments(
					await _moneyTransferApiService.GetScheduledPaymentsAsync());

				HandleGetWalletTransfersResult(
					await _moneyTransferApiService.GetWalletTransfersAsync());

				// Runs once all four results have been stored, so sorting and filtering see every
				// updated list together.
				LoadCollectionViewData();

			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// This helper and the next one only queue the change, so they can be called from
		/// background threads.
		/// </summary>
		private void SetCollectionLoadingIndicatorIsVisible(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
				ListViewLoadingIndicator.IsVisible = value);
		}

		private void SetCollectionViewIsVisible(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
				LandingPageCollection.IsVisible = value);
		}

		/// <summary>
		/// The try covers only the queuing of the action. An exception inside the lambda occurs
		/// later on the main thread and is not caught here.
		/// </summary>
		private void SetCollectionSource(List<ListViewModel> models)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// A null list and an empty list are treated the same and show the "No
					// results." layout instead of an empty collection.
					if (models == null || models.Count == 0)
					{
						EmptyLayout.IsVisible = true;
						LandingPageCollection.IsVisible = false;
						EmptyViewLabel.Text = "No results.";
					}
					else
					{
						EmptyLayout.IsVisible = false;
						LandingPageCollection.IsVisible = true;
						LandingPageCollection.ItemsSource = models;
					}
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

		#region Filter Pill Logic

		/// <summary>
		/// For example, with TypeFilterEnabled true, ShowDateFilterPill(false) still leaves the row
		/// visible for the type pill.
		/// </summary>
		private void ShowFilterPillsLayout(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// The pill row stays visible while either the type or the date filter is enabled,
				// even when the caller passes false for its own pill.
				FilterPillsLayout.IsVisible = (TypeFilterEnabled || DateFilterEnabled) || value;
			});
		}

		/// <summary>
		/// The switch has no default, so any filter type not listed keeps the pill's previous label
		/// text.
		/// </summary>
		private void ShowTypeFilterPill(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				TypeFilterPillFrame.IsVisible = value;
				// Showing the type pill always moves the date pill to the second column, so the
				// type pill sits first.
				DateFilterPillFrame.SetValue(Grid.ColumnProperty, 1);

				switch (FilterType)
				{
					case MoneyTransferFilterType.SentPayments:
						TypeFilterPillLabel.Text = "sent payments"; break;
					case MoneyTransferFilterType.ReceivedPayments:
						TypeFilterPillLabel.Text = "received payments"; break;
					case MoneyTransferFilterType.PendingPayments:
						TypeFilterPillLabel.Text = "pending payments"; break;
					case MoneyTransferFilterType.FailedPayments:
						TypeFilterPillLabel.Text = "failed payments"; break;
					case MoneyTransferFilterType.PaymentRequests:
						TypeFilterPillLabel.Text = "requests"; break;
					case MoneyTransferFilterType.PaymentHistory:
						TypeFilterPillLabel.Text = "history"; break;
					case MoneyTransferFilterType.ScheduledPayments:
						TypeFilterPillLabel.Text = "scheduled payments"; break;
					case MoneyTransferFilterType.NewRequests:
						TypeFilterPillLabel.Text = "new requests"; break;
					case MoneyTransferFilterType.UpcomingScheduledPayments:
						TypeFilterPillLabel.Text = "upcoming payments"; break;
				}

				ShowFilterPillsLayout(value);
			});
		}

		/// <summary>
		/// The date pill goes to column 1 when the type pill is enabled and takes column 0
		/// otherwise, so a lone date pill sits at the start of the row.
		/// </summary>
		private void ShowDateFilterPill(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (TypeFilterEnabled)
				{
					DateFilterPillFrame.SetValue(Grid.ColumnProperty, 1);
				}
				else
				{
					DateFilterPillFrame.SetValue(Grid.ColumnProperty, 0);
				}

				DateFilterPillFrame.IsVisible = value;

				// The label changes only when both dates are set; otherwise it keeps its previous
				// text. Dates use the current culture's short date pattern.
				if (DateFilterStart.HasValue &&
					DateFilterEnd.HasValue)
				{
					DateFilterPillLabel.Text = DateFilterStart.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
						+ " - " + DateFilterEnd.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
				}

				ShowFilterPillsLayout(value);
			});
		}
		#endregion

		/// <summary>
		/// Changes only the button background. The icon source and size are reset only by
		/// SetFilterIconNormal.
		/// </summary>
		private void SetFilterIconCross()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				TypeFilterButton.BackgroundColor = Color.FromHex("#d1ede3");
			});
		}

		private void SetDateFilterIconCross()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				DateFilterByButton.BackgroundColor = Color.FromHex("#d1ede3");
			});
		}

		/// <summary>
		/// Restores the transparent background and the 20 by 20 filter icon. The date button has
		/// its own pair of methods below.
		/// </summary>
		private void SetFilterIconNormal()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				TypeFilterButton.BackgroundColor = Color.Transparent;
				FilterByButtonIcon.HeightRequest = 20;
				FilterByButtonIcon.WidthRequest = 20;
				FilterByButtonIcon.Source = "filter_dark_teal.png";
			});
		}

		private void SetDateFilterIconNormal()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				DateFilterByButton.BackgroundColor = Color.Transparent;
				DateFilterByButtonIcon.HeightRequest = 20;
				DateFilterByButtonIcon.WidthRequest = 20;
				DateFilterByButtonIcon.Source = "date_range_dark_teal.png";
			});
		}

		void SetTitleTextAndIcon(string text, string source)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				TitleLabel.Text = text;
				TitleIcon.Source = source;
			});
		}

		#region Readonly & Transfer Money Layouts

		private void TransferMoneyLayoutIsVisible(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
									TransferMoneyLayout.IsVisible = value);
		}

		private void SetFundingSourcesButtonIsVisible(bool value)
		{
			Device.BeginInvokeOnMainThread(() =>
			   FundingSourcesButton.IsVisible = value);
		}

		/// <summary>
		/// The checks run in a fixed order and each match overwrites WarningLabel, so the last
		/// matching condition's message wins. For example, a missing default funding source
		/// together with a KycFailed coparent shows the coparent message. Views are set directly
		/// here, so this is only called from the constructor and OnAppearing.
		/// </summary>
		private void UpdateReadOnlyState()
		{
			var readonlyIsVisible = false;

			if (MtManager.DefaultFundingSourceError)
			{
				readonlyIsVisible = true;

				WarningLabel.Text = "There is an issue with your default funding source.";
			}

			if (MtManager.DefaultFundingSource == null)
			{
				readonlyIsVisible = true;

				WarningLabel.Text = "Set a default bank account to receive payments.";
			}

			if (
				MtManager.Coparent.Status == MoneyTransferCustomerStatus.KycFailed ||
				MtManager.Coparent.Status == MoneyTransferCustomerStatus.RiskRejected)
			{
				readonlyIsVisible = true;
				WarningLabel.Text = $"Accountable payments is temporarily disabled due to an issue with {MtManager.CoparentName}'s account.";
			}

			if (!MtManager.Coparent.HasValidFundingSource)
			{
				readonlyIsVisible = true;
				WarningLabel.Text = $"Accountable payments is temporarily disabled due to an issue with {MtManager.CoparentName}'s account.";
				// WarningLabelButton is only ever hidden here and never shown again in this class,
				// so once a coparent funding problem is seen the button stays hidden for the life
				// of the page.
				WarningLabelButton.IsVisible = false;
			}

			// Any one matching condition shows the warning and hides the transfer controls.
			// Passing none of them restores the controls.
			if (readonlyIsVisible)
			{
				WarningLayout.IsVisible = true;
				TransferMoneyLayoutIsVisible(false);
			}
			else
			{
				WarningLayout.IsVisible = false;
				TransferMoneyLayoutIsVisible(true);
			}
		}

		/// <summary>
		/// The notice shows only when at least one funding source is both Unverified and has a
		/// Pending micro-deposit. An empty FundingSources list hides it.
		/// </summary>
		private void UpdateFundingSourceMessage()
		{
			// Unverified banks
			FundingNoticeLayout.IsVisible = MtManager.FundingSources.Any(x => x.Status == MoneyTransferFundingSourceStatus.Unverified && x.MicroDepositStatus == MoneyTransferMicroDepositStatus.Pending);
		}

		#endregion



		#region Part 2 (After collection has loaded)

		private void UpdateUnseenRequestsLayouts()
		{
			// Counts requests that are pending, have no ViewedWhen time and are not marked
			// IsRequestSource. Rows without a Request are skipped.
			var requests = CollectionViewModels
				.Where(x => x.Request != null
					&& !x.Request.ViewedWhen.HasValue
					&& x.Request.Status == MoneyTransferRequestStatus.Pending
					&& !x.IsRequestSource).ToList();

			SetNewRequestsNoticeCount(requests.Count);

			// Auto-Cancel click for "You have a new request" notification
			if (FilterType == MoneyTransferFilterType.NewRequests &&
				!requests.Any())
			{
				// Removes the NewRequests type filter and applies the remaining filters again once
				// no unseen requests are left.
				DisableTypeFilter();
				PerformSearchAndFilter();
			}
		}

		/// <summary>
		/// Sets views directly, so it relies on LoadCollectionViewData invoking it on the main
		/// thread.
		/// </summary>
		private void UpdateUpcomingScheduledPaymentsLayout()
		{
			if (UpcomingPaymentViewModel != null)
			{
				UpcomingScheduledPaymentsLayout.IsVisible = true;
				// With several upcoming payments the binding context is cleared and a generic
				// message is shown, since a single view model cannot describe them all.
				if (UpcomingPaymentViewModel.HasMultipleUpcomingPayments)
				{
					UpcomingScheduledPaymentsLayout.BindingContext = null;
					MultiplePaymentsUpcomingNotification.IsVisible = true;
					SinglePaymentUpcomingNotification.IsVisible = false;
				}
				else
				{
					UpcomingScheduledPaymentsLayout.BindingContext = UpcomingPaymentViewModel;
					MultiplePaymentsUpcomingNotification.IsVisible = false;
					SinglePaymentUpcomingNotification.IsVisible = true;
				}
			}
			else
			{
				UpcomingScheduledPaymentsLayout.IsVisible = false;
			}
		}
		#endregion

		/// <summary>
		/// Makes the transfers layout visible and hides the page loading indicator before the list
		/// data is loaded.
		/// </summary>
		private void LoadValidCustomerView()
		{
			try
			{
				ShowMoneyTransfersLayout();
				LoadCollectionViewData();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void LoadCollectionViewData()
		{
			try
			{
				// Called on the main thread, as on the first appearance, the sorting and filtering
				// are moved to a background task. Called from elsewhere, as after the API refresh,
				// they run inline on the current thread.
				if (MainThread.IsMainThread)
				{
					BackgroundTaskHelper.TryRun(() =>
					{
						// SortTransferAndRequestResults runs before PerformSearchAndFilter, so
						// filtering works on the newly sorted results.
						SortTransferAndRequestResults();
						PerformSearchAndFilter();

						SetCollectionLoadingIndicatorIsVisible(false);
						SetCollectionViewIsVisible(true);

						// These two methods set view properties directly rather than through
						// BeginInvokeOnMainThread, while the surrounding helpers marshal to the
						// main thread themselves.
						Device.BeginInvokeOnMainThread(() =>
						{
							UpdateUpcomingScheduledPaymentsLayout();
							UpdateUnseenRequestsLayouts();
						});
					});
				}
				else
				{
					SortTransferAndRequestResults();
					PerformSearchAndFilter();

					SetCollectionLoadingIndicatorIsVisible(false);
					SetCollectionViewIsVisible(true);

					Device.BeginInvokeOnMainThread(() =>
					{
						UpdateUpcomingScheduledPaymentsLayout();
						UpdateUnseenRequestsLayouts();
					});
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#region Single Endpoint Handlers

		/// <summary>
		/// Reduces the badge count by one from the stored AppSettings value and opens the details
		/// page. It does both only when the viewed update succeeded, and does nothing otherwise.
		/// </summary>
		async Task HandleUpdateTransferRequestViewedResults(UpdateTransferRequestViewedResult result, ListViewModel selectedModel)
		{
			try
			{
				if (result.Success)
				{
					_badgeCountService
						.SetPaymentsBadgeCount(AppSettings.PaymentsBadgeCount - 1);

					await PushNavigationPage(new RequestAndTransferDetailsPage(selectedModel, MtManager, null));
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Each of these four handlers follows the same pattern: on success it replaces the
		/// matching MtManager list with result.Value and returns true. On failure or exception it
		/// returns false and leaves the list unchanged.
		/// </summary>
		bool HandleGetTransfersResults(ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError> result)
		{
			try
			{
				// Handle Success
				if (result.Success)
				{
					MtManager.Transfers = result.Value;
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);

				return false;
			}
		}

		bool HandleGetWalletTransfersResult(ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError> result)
		{
			try
			{
				// Handle Success
				if (result.Success)
				{
					MtManager.WalletTransfers = result.Value;
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);

				return false;
			}
		}

		bool HandleGetRequestsResults(ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError> result)
		{
			try
			{
				// Handle Success
				if (result.Success)
				{
					MtManager.Requests = result.Value;
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}

		bool HandleGetScheduledPayments(ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError> result)
		{
			try
			{
				if (result.Success)
				{
					MtManager.ScheduledPayments = result.Value;
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}
		#endregion

		#region Search & Filter Clicks

		private void SearchEntry_Completed(object sender, EventArgs e)
		{
			try
			{
				var searchTerm = SearchEntry.Text;

				// An empty entry is ignored rather than clearing the search; clearing is done only
				// through the clear button. Whitespace-only input is trimmed to an empty term and
				// still applied.
				if (string.IsNullOrEmpty(searchTerm))
					return;

				searchTerm = searchTerm.Trim();

				// The trimmed term is stored by EnableSearchFilter before PerformSearchAndFilter
				// runs, so the filter applies the new term.
				EnableSearchFilter(searchTerm);

				PerformSearchAndFilter();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void ClearSearchEntry_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Turns the search filter off, then filters again so the list shows results
				// without the search term.
				DisableSearchFilter();
				PerformSearchAndFilter();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion


		#region Navigation Clicks

		async void ViewFundingSources_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Passes the same MtManager instance, and OnAppearing re-reads it when this page
				// shows again.
				await PushNavigationPage(new FundingSourcesPage(MtManager));
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}
		#endregion
	}
}
