/*
 * Shows one scheduled payment as a timeline: the request it came from (if any), the scheduled
 * payment itself, the transfers it has produced, and a canceled entry when the series is canceled.
 * The constructor works out whether the payment is canceled and sets the banner and button text,
 * then builds the list. Each entry passes through SetupModel, which compares customer and funding
 * source ids with MtManager's data to decide whether the current user or the coparent owns it.
 * Canceling goes through a confirmation popup; when it closes confirmed, the new status is sent to
 * the API, the manager's scheduled payments are reloaded and the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledPaymentDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Resolved once in the constructor and used only to send the cancel status update.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;

        private MoneyTransferManager MtManager { get; set; }

        public ListViewModel SelectedScheduledPayment { get; set; }

        /// <summary>
        /// Set from the status in the constructor and forced to true after a successful cancel; it
        /// decides whether a canceled entry is appended to the list.
        /// </summary>
        private bool IsCanceled { get; set; }

        public List<ListViewModel> CollectionViewModels { get; set; } = new List<ListViewModel>();

        /// <summary>
        /// The selected item must carry a non-null ScheduledPayment, because its Status and Repeat
        /// are read here without a check.
        /// </summary>
        public ScheduledPaymentDetailsPage(MoneyTransferManager moneyTransferManager, ListViewModel selectedScheduledPayment) : base(true, false)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
            MtManager = moneyTransferManager;
            SelectedScheduledPayment = selectedScheduledPayment;

            var status = SelectedScheduledPayment.ScheduledPayment.Status;
            // Any of these seven canceled variants counts as canceled; every other status, Active
            // included, does not.
            IsCanceled = status == MoneyTransferScheduledPaymentStatus.Canceled
                || status == MoneyTransferScheduledPaymentStatus.CanceledByCoparent
                || status == MoneyTransferScheduledPaymentStatus.CanceledFundingSourceRemoved
                || status == MoneyTransferScheduledPaymentStatus.CanceledAccountClosed
                || status == MoneyTransferScheduledPaymentStatus.CanceledPaymentFailed
                || status == MoneyTransferScheduledPaymentStatus.CanceledExpired
                || status == MoneyTransferScheduledPaymentStatus.CanceledBySystem;
            CanceledBanner.IsVisible = IsCanceled;

            // The banner text is replaced only when the selected item marks the user as the
            // transfer source; otherwise the label keeps the text it already has.
            if (selectedScheduledPayment.IsTransferSource)
            {
                CanceledBannerLabel.Text = "You canceled this recurring payment series.";
            }

            // Only recurring payments change the title; a one-off payment keeps the page's
            // existing title.
            if (selectedScheduledPayment.ScheduledPayment.Repeat)
            {
                Title = "Recurring Payment Details";
                CancelButton.Text = "Cancel future payments";
            }
            else
            {
                CancelButton.Text = "Cancel future payment";
            }

            CreateListViewModels();
        }

        private void CreateListViewModels()
        {
            var models = new List<ListViewModel>();

            // The request is taken from the selected item first; failing that, it is looked up by
            // id in MtManager.Requests, and if that finds nothing no request entry is shown.
            if (SelectedScheduledPayment.Request != null)
            {
                var requestModel = new ListViewModel(SelectedScheduledPayment.Request);
                requestModel = SetupModel(requestModel);
                // After the descending sort by SortDate, today plus two years puts the request
                // first and today plus one year puts the scheduled payment second; transfers keep
                // the SortDate their own constructor gives them.
                requestModel.SortDate = DateTime.Today.AddYears(2);
                models.Add(requestModel);
            }
            else if (SelectedScheduledPayment.ScheduledPayment.MoneyTransferRequestId.HasValue)
            {
                var request = MtManager.Requests.FirstOrDefault(x => x.Id == SelectedScheduledPayment.ScheduledPayment.MoneyTransferRequestId);
                if (request != null)
                {
                    var requestModel = new ListViewModel(request);
                    requestModel = SetupModel(requestModel);
                    requestModel.SortDate = DateTime.Today.AddYears(2);
                    models.Add(requestModel);
                }
            }

            var scheduledPaymentModel = new ListViewModel(SelectedScheduledPayment.ScheduledPayment, false, false);
            scheduledPaymentModel = SetupModel(scheduledPaymentModel);
            scheduledPaymentModel.SortDate = DateTime.Today.AddYears(1);
            models.Add(scheduledPaymentModel);

            var transfers = MtManager.Transfers
                .Where(x => x.MoneyTransferScheduledPaymentId == SelectedScheduledPayment.ScheduledPayment.Id)
                .ToList();
            if (transfers != null && transfers.Any())
            {
                foreach (var transfer in transfers)
                {
                    var transferModel = new ListViewModel(transfer, false);
                    transferModel = SetupModel(transferModel);
                    models.Add(transferModel);
                }
            }

            if (IsCanceled)
            {
                // The canceled entry skips SetupModel and copies its ownership flag from the
                // selected item, and its SortDate is not set here, so its place in the sorted list
                // depends on the constructor.
                var canceledModel = new ListViewModel(SelectedScheduledPayment.ScheduledPayment, true, false);
                canceledModel.IsScheduledPaymentSource = SelectedScheduledPayment.IsScheduledPaymentSource;
                models.Add(canceledModel);
            }

            // A new list is built on each call, so a rebuild after canceling fully replaces what
            // is displayed.
            CollectionViewModels = models.OrderByDescending(x => x.SortDate).ToList();

            // The manage section shows only when the user owns the payment, it is Active, and it
            // either repeats or no transfer exists yet; for example, an active one-off payment
            // with one SingleTransfer entry has already paid out, so the section is hidden.
            ManageScheduledPaymentStackLayout.IsVisible = SelectedScheduledPayment.IsScheduledPaymentSource
                && SelectedScheduledPayment.ScheduledPayment.Status == MoneyTransferScheduledPaymentStatus.Active
                && (SelectedScheduledPayment.ScheduledPayment.Repeat || !CollectionViewModels.Any(x => x.Type == MoneyTransferType.SingleTransfer));

            DetailsPageCollection.ItemsSource = CollectionViewModels;
        }

        /// <summary>
        /// The Disappearing handler is attached before the popup is shown, so the user's choice is
        /// read when the popup closes rather than after this await.
        /// </summary>
        private async void Cancel_Tapped(object sender, EventArgs e)
        {
            var popup = new ConfirmCancelScheduledPaymentPopup(SelectedScheduledPayment.ScheduledPayment.Repeat);
            popup.Disappearing += ConfirmationPopup_Disappearing;
            await ShowPopupPageAsync(popup);
        }

        private void CloseCancelBanner_Tapped(object sender, EventArgs e)
        {
            CanceledBanner.IsVisible = false;
        }

        private async void ConfirmationPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // Assumes the sender is the confirmation popup; if the user did not confirm,
                // nothing changes and no spinner appears.
                if ((sender as ConfirmCancelScheduledPaymentPopup).Confirmed)
                {
                    ShowPopupLoadingSpinner("");
                    var request = new UpdateMoneyTransferScheduledPaymentStatus
                    {
                        Id = SelectedScheduledPayment.ScheduledPayment.Id,
                        Status = MoneyTransferScheduledPaymentStatus.Canceled
                    };

                    // If the result is not successful, the page is left as it was and only the
                    // spinner is cleared.
                    var result = await _moneyTransferApiService.UpdateScheduledPaymentStatusAsync(request);
                    if (result.Success)
                    {
                        await MtManager.GetScheduledPayments();
                        // The reloaded copy replaces the stored scheduled payment so that its
                        // Status and other fields match the server before the list is rebuilt.
                        SelectedScheduledPayment.ScheduledPayment = MtManager.ScheduledPayments.FirstOrDefault(x => x.Id == SelectedScheduledPayment.ScheduledPayment.Id);
                        IsCanceled = true;
                        // Sets a shared cache flag under the key refreshMoneyTransfers after the
                        // payment is canceled.
                        App.SetMemoryCache<bool>("refreshMoneyTransfers", true);
                        CreateListViewModels();
                    }

                    ClearPopupLoadingSpinner();
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and the spinner cleared, so a failed call does not
                // leave the page blocked behind the loading popup.
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Chooses the setup by entry type and returns the same instance with its ownership fields
        /// filled; wallet transfers and unknown types pass through unchanged.
        /// </summary>
        private ListViewModel SetupModel(ListViewModel model)
        {
            switch (model.Type)
            {
                case MoneyTransferType.SingleRequest:
                    return SetupRequestOwnership(model);
                case MoneyTransferType.SingleTransfer:
                    model = SetupTransferOwnership(model);
                    // Shows the user's side of the transfer: the source funding source when the
                    // user sent it, the destination funding source otherwise.
                    model.TransferFundingSource = model.IsTransferSource
                        ? MtManager.FundingSources.FirstOrDefault(x => x.Id == model.Transfer.SourceFundingSourceId)
                        : MtManager.FundingSources.FirstOrDefault(x => x.Id == model.Transfer.DestinationFundingSourceId);
                    return model;
                case MoneyTransferType.ScheduledPayment:
                case MoneyTransferType.CanceledScheduledPayment:
                    model = SetupScheduledPaymentOwnership(model);
                    if (model.IsScheduledPaymentSource)
                    {
                        // The funding source is attached only when the user is the payer, since
                        // MtManager.FundingSources is matched against the source id.
                        model.ScheduledPaymentFundingSource = MtManager.FundingSources.FirstOrDefault(x => x.Id == model.ScheduledPayment.SourceFundingSourceId);
                    }
                    return model;
                case MoneyTransferType.WalletTransfer:
                default:
                    return model;
            }
        }

        private ListViewModel SetupScheduledPaymentOwnership(ListViewModel model)
        {
            // The user name is always the coparent's name; only the initials and the source flag
            // depend on ownership.
            model.ScheduledPaymentUserName = MtManager.CoparentName;
            if (IsCustomerIdUserId(model.ScheduledPayment.SourceCustomerId))
            {
                model.ScheduledPaymentInitials = MtManager.UserInitials;
                model.IsScheduledPaymentSource = true;
            }
            else
            {
                model.ScheduledPaymentInitials = MtManager.CoparentInitials;
                model.IsScheduledPaymentSource = false;
            }
            return model;
        }

        private ListViewModel SetupRequestOwnership(ListViewModel model)
        {
            // A request counts as the user's when the user is its destination customer, i.e. the
            // one asking to be paid; a null destination falls to the coparent.
            int? customerId = model.Request.DestinationCustomerId;
            model.RequestUserName = MtManager.CoparentName;
            if (customerId.HasValue && IsCustomerIdUserId(customerId.Value))
            {
                model.RequestInitials = MtManager.UserInitials;
                model.IsRequestSource = true;
            }
            else
            {
                model.RequestInitials = MtManager.CoparentInitials;
                model.IsRequestSource = false;
            }

            // A cancel is attributed to the requester and a decline to the other party; any other
            // status leaves RequestUpdateInitials untouched.
            if (model.Request.Status == MoneyTransferRequestStatus.Canceled)
            {
                model.RequestUpdateInitials = model.IsRequestSource ? MtManager.UserInitials : MtManager.CoparentInitials;
            }
            else if (model.Request.Status == MoneyTransferRequestStatus.Declined)
            {
                model.RequestUpdateInitials = model.IsRequestSource ? MtManager.CoparentInitials : MtManager.UserInitials;
            }
            return model;
        }

        private ListViewModel SetupTransferOwnership(ListViewModel model)
        {
            // Transfer ownership is decided by whether the source funding source id is one of the
            // user's funding sources, not by customer id; a null source id counts as the
            // coparent's.
            int? fundingSourceId = model.Transfer.SourceFundingSourceId;
            model.TransferUserName = MtManager.CoparentName;
            if (fundingSourceId.HasValue && IsInFundingSources(fundingSourceId.Value))
            {
                model.TransferInitials = MtManager.UserInitials;
                model.IsTransferSource = true;
            }
            else
            {
                model.TransferInitials = MtManager.CoparentInitials;
                model.IsTransferSource = false;
            }
            return model;
        }

        private bool IsInFundingSources(int fundingSourceId)
        {
            return MtManager.FundingSources.Any(x => x.Id == fundingSourceId);
        }

        /// <summary>
        /// Compares the id with MtManager.Customer, so Customer must be loaded before any entry is
        /// set up.
        /// </summary>
        private bool IsCustomerIdUserId(int customerId)
        {
            return MtManager.Customer.Id == customerId;
        }
    }
}
