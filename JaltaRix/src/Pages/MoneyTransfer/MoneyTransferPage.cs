/*
 * Filters, sorts and labels the money-transfer activity list shown on this page. Popups, taps and
 * the search entry set shared state on the page (the date, type and search flags, FilterType, the
 * date bounds, the search term and SortDirection), and then usually call PerformSearchAndFilter.
 * That method starts again from CollectionViewModels, applies the date, type and search filters in
 * that order, sorts by SortDate and passes the result to SetCollectionSource. The Setup*Ownership
 * methods mark each model as the user's or the coparent's side and fill in the matching initials
 * and names. Many handlers catch exceptions and report them with RaygunHelper.SendInBackground
 * instead of rethrowing.
 */
using AutoMapper;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaRix.Managers;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    public partial class MoneyTransferPage : BaseContentPage
    {
        #region Apply Filters

        #region Date Filter

        /// <summary>
        /// Runs when the date popup closes and reads the start and end the user picked. Both
        /// outcomes refresh the list, so closing the popup without a full range also removes a date
        /// filter that was already applied.
        /// </summary>
        private void DateFilterPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                DateFilterPopup popup = sender as DateFilterPopup;

                DateFilterStart = popup.StartDateTime;
                // The end is stretched to 23:59 of the chosen day so items created that day still
                // match. For example, an end of 5 March becomes 5 March 23:59. Seconds after
                // 23:59:00 fall outside the range. If EndDateTime is null, the end stays null and
                // the date filter is turned off below.
                DateFilterEnd = popup.EndDateTime?.Date.AddHours(23).AddMinutes(59);

                // A range counts only when both ends are set. If either end is missing,
                // DisableDateFilter clears both bounds, so a half-picked range is dropped rather
                // than kept.
                if (HasValidDateFilterRange())
                {
                    EnableDateFilter();
                    PerformSearchAndFilter();
                }
                else
                {
                    DisableDateFilter();
                    PerformSearchAndFilter();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only sets the flag and updates the pill and icon. The list is not refreshed here, so
        /// callers must run PerformSearchAndFilter afterwards.
        /// </summary>
        private void EnableDateFilter()
        {
            try
            {
                DateFilterEnabled = true;

                ShowDateFilterPill(true);
                SetDateFilterIconCross();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clears the bounds as well as the flag. This is safe because ApplyDateRangeFilter runs
        /// only while DateFilterEnabled is true, and it dereferences both bounds with .Value.
        /// </summary>
        private void DisableDateFilter()
        {
            try
            {
                DateFilterEnabled = false;

                DateFilterStart = null;
                DateFilterEnd = null;

                ShowDateFilterPill(false);
                SetDateFilterIconNormal();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private bool HasValidDateFilterRange()
        {
            try
            {
                return DateFilterStart != null && DateFilterEnd != null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Keeps a model if either its request date or its transfer date falls inside the range.
        /// The start is cut back to midnight, so a start of 3 March 14:00 matches items from 3
        /// March 00:00. Both bounds must be non-null, otherwise .Value throws.
        /// </summary>
        private List<ListViewModel> ApplyDateRangeFilter(List<ListViewModel> modelsToFilter)
        {
            return modelsToFilter.Where(x => (x.RequestCreatedDate >= DateFilterStart.Value.Date && x.RequestCreatedDate <= DateFilterEnd.Value) ||
                                (x.TransferCreatedDate >= DateFilterStart.Value.Date && x.TransferCreatedDate <= DateFilterEnd.Value)).ToList();
        }

        #endregion

        #region Type Filter

        /// <summary>
        /// Opens the type popup with this page passed in. The Disappearing subscription is made
        /// before the popup is shown, so the choice is applied when the popup closes. The handler
        /// reads only FilterType, so the selection takes effect here only through that property.
        /// </summary>
        private async void TypeFilterButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FilterByPopup popup = new FilterByPopup(this);
                popup.Disappearing += TypeFilterPopup_Disappearing;

                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void TypeFilterPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // PaymentHistory stands for "no type filter". Any other FilterType turns the
                // filter on, and PaymentHistory turns it off and resets the title.
                if (FilterType != MoneyTransferFilterType.PaymentHistory)
                {
                    EnableTypeFilter();
                    PerformSearchAndFilter();
                }
                else
                {
                    DisableTypeFilter();
                    PerformSearchAndFilter();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Does not set FilterType, so callers such as ViewNewRequests_Tapped assign it first. The
        /// list is not refreshed here either.
        /// </summary>
        private void EnableTypeFilter()
        {
            try
            {
                TypeFilterEnabled = true;
                ShowTypeFilterPill(true);
                SetFilterIconCross();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Resets FilterType and the header to the unfiltered "Payment Activity" state. This keeps
        /// the title in step with the list when ApplyTypeFilter is no longer called.
        /// </summary>
        private void DisableTypeFilter()
        {
            try
            {
                TypeFilterEnabled = false;
                ShowTypeFilterPill(false);
                FilterType = MoneyTransferFilterType.PaymentHistory;
                SetTitleTextAndIcon("Payment Activity", "history_dark_gray.png");
                SetFilterIconNormal();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Besides filtering, each case sets the page title and icon as a side effect, so the
        /// header follows the active type. PaymentHistory and unknown values return the input list
        /// unchanged, and the default case leaves the title as it was.
        /// </summary>
        private List<ListViewModel> ApplyTypeFilter(List<ListViewModel> modelsToFilter)
        {
            switch (FilterType)
            {
                case MoneyTransferFilterType.PaymentHistory:
                    SetTitleTextAndIcon("Payment Activity", "history_dark_gray.png");
                    return modelsToFilter;
                case MoneyTransferFilterType.PaymentRequests:
                    SetTitleTextAndIcon("Requests", "reply_both_dark_gray.png");
                    return modelsToFilter.Where(x => (x.Type == MoneyTransferType.SingleRequest) ||
                                                    (x.Type == MoneyTransferType.RequestWithScheduledPayment))
                                                    .ToList();
                case MoneyTransferFilterType.PendingPayments:
                    SetTitleTextAndIcon("Pending Payments", "pending_outline_dark_gray.png");
                    // Pending means the model has a transfer whose status is Pending. Models with
                    // no transfer are dropped.
                    return modelsToFilter.Where(x => x.Transfer != null && x.Transfer.Status == global::ALRITRA.Core.Models.MoneyTransfer.MoneyTransferStatus.Pending).ToList();

                case MoneyTransferFilterType.SentPayments:
                    SetTitleTextAndIcon("Sent Payments", "right_arrow_dark_gray.png");
                    // Sent and received depend on IsTransferSource, which SetupTransferOwnership
                    // sets from the user's funding sources. Models never passed through that setup
                    // keep the flag's default value.
                    return modelsToFilter.Where(x => ((x.Transfer != null) && x.IsTransferSource)).ToList();

                case MoneyTransferFilterType.ReceivedPayments:
                    SetTitleTextAndIcon("Received Payments", "left_arrow_dark_gray.png");
                    return modelsToFilter.Where(x => (x.Transfer != null) && (!x.IsTransferSource)).ToList();

                case MoneyTransferFilterType.FailedPayments:
                    SetTitleTextAndIcon("Failed Payments", "report_problem_dark_gray.png");
                    return modelsToFilter.Where(x => (x.Transfer != null) && (x.Transfer.Status == global::ALRITRA.Core.Models.MoneyTransfer.MoneyTransferStatus.Failed)).ToList();

                case MoneyTransferFilterType.ScheduledPayments:
                    SetTitleTextAndIcon("Scheduled Payments", "schedule_dark_gray.png");
                    // Any model carrying a scheduled payment matches, whatever its Type.
                    return modelsToFilter.Where(x => x.ScheduledPayment != null).ToList();

                case MoneyTransferFilterType.NewRequests:
                    SetTitleTextAndIcon("New Requests", "visibility_black.png");
                    // A new request is still Pending, has no ViewedWhen, and is not on the user's
                    // side (IsRequestSource false, as set by SetupRequestOwnership).
                    return modelsToFilter.Where(x => (x.Request != null) &&
                                                    (x.Request.ViewedWhen == null && x.Request.Status == global::ALRITRA.Core.Models.MoneyTransfer.MoneyTransferRequestStatus.Pending) &&
                                                    (!x.IsRequestSource)).ToList();

                case MoneyTransferFilterType.UpcomingScheduledPayments:
                    SetTitleTextAndIcon("Upcoming Payments", "schedule_dark_gray.png");
                    // ScheduledPayment is read without a null check, so this relies on both of
                    // these types always carrying one. It also needs HasUpComingPayment to be true
                    // and the payment's source customer to be the current customer.
                    return modelsToFilter.Where(x => ((x.Type == MoneyTransferType.ScheduledPayment) || (x.Type == MoneyTransferType.RequestWithScheduledPayment)) &&
                                                     (
                                                      (x.ScheduledPayment.HasUpComingPayment) && (x.ScheduledPayment.SourceCustomerId == MtManager.Customer.Id))
                                                     ).ToList();
                default:
                    return modelsToFilter;
            }
        }

        #endregion

        #region Search Filter

        /// <summary>
        /// Stores the term and swaps the search icon for the clear button. It does not re-run the
        /// filter, so the caller must call PerformSearchAndFilter.
        /// </summary>
        private void EnableSearchFilter(string searchString)
        {
            try
            {
                SearchFilterEnabled = true;
                SearchFilterTerm = searchString;

                ClearSearchEntry.IsVisible = true;
                SearchIcon.IsVisible = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike EnableSearchFilter, this empties the entry text and refreshes the list itself. It
        /// has no try/catch, so exceptions reach the caller.
        /// </summary>
        private void DisableSearchFilter()
        {
            SearchFilterEnabled = false;
            SearchFilterTerm = String.Empty;

            ClearSearchEntry.IsVisible = false;
            SearchIcon.IsVisible = true;
            SearchEntry.Text = String.Empty;

            PerformSearchAndFilter();
        }

        /// <summary>
        /// Matches only three types. SingleTransfer is matched on the transfer Description.
        /// SingleRequest is matched on the request Description or Notes. RequestWithTransfer is
        /// matched on the transfer or request Description. Every other type, including scheduled
        /// payments, is dropped while a search is active. Results are grouped by type, and
        /// PerformSearchAndFilter re-sorts them afterwards.
        /// </summary>
        private List<ListViewModel> ApplySearchFilter(List<ListViewModel> modelsToFilter)
        {
            var filteredTransferSearch = new List<ListViewModel>();

            var mappedTransferModels = modelsToFilter.Where(x => x.Type == MoneyTransferType.SingleTransfer);
            var mappedTransferFilteredByNotes = mappedTransferModels
                                                    .Where(x => x.Transfer.Description.ContainsIgnoreCase(SearchFilterTerm))
                                                    .ToList();

            if (mappedTransferFilteredByNotes.Count > 0)
                filteredTransferSearch.AddRange(mappedTransferFilteredByNotes);

            var mappedRequestModels = modelsToFilter.Where(x => x.Type == MoneyTransferType.SingleRequest);
            // Despite its name, this list matches on the request Description. The next list
            // matches on Notes, and skips null or empty notes.
            var mappedRequestsFilteredByNotes = mappedRequestModels
                                                    .Where(x => x.Request.Description.ContainsIgnoreCase(SearchFilterTerm))
                                                    .ToList();

            var mappedRequestsFilteredByDescription = mappedRequestModels
                                                    .Where(x => !String.IsNullOrEmpty(x.Request.Notes) &&
                                                    x.Request.Notes.ContainsIgnoreCase(SearchFilterTerm))
                                                    .ToList();

            // Union keeps a request that matches both Description and Notes only once, instead of
            // adding it twice.
            List<ListViewModel> mappedRequestsFilteredByDescriptionAndNotes = mappedRequestsFilteredByNotes.
                                                                                    Union(mappedRequestsFilteredByDescription)
                                                                                    .ToList();

            if (mappedRequestsFilteredByDescriptionAndNotes.Count > 0)
                filteredTransferSearch.AddRange(mappedRequestsFilteredByDescriptionAndNotes);


            var mappedBothModels = modelsToFilter.Where(x => x.Type == MoneyTransferType.RequestWithTransfer);
            var mappedBothFilteredByTransferNotes = mappedBothModels
                                                       .Where(x => x.Transfer.Description.ContainsIgnoreCase(SearchFilterTerm))
                                                       .ToList();

            var mappedBothFilteredByRequestNotes = mappedBothModels.Where(x => x.Request.Description.ContainsIgnoreCase(SearchFilterTerm))
                                                          .ToList();

            // The same de-duplication applies to combined request-and-transfer models whose two
            // descriptions both match.
            List<ListViewModel> mappedBothFilteredByTransferAndRequestNotes = mappedBothFilteredByTransferNotes.
                                                                                Union(mappedBothFilteredByRequestNotes)
                                                                                .ToList();

            if (mappedBothFilteredByTransferAndRequestNotes.Count > 0)
                filteredTransferSearch.AddRange(mappedBothFilteredByTransferAndRequestNotes);

            return filteredTransferSearch;
        }
        #endregion

        #region Main Filter

        /// <summary>
        /// Every call starts from the full CollectionViewModels, so filters never stack on the
        /// output of an earlier call. Date narrows first, then type (which also sets the title),
        /// then search.
        /// </summary>
        private void PerformSearchAndFilter()
        {
            try
            {
                var resultModels = CollectionViewModels;

                if (DateFilterEnabled)
                    resultModels = ApplyDateRangeFilter(resultModels);

                if (TypeFilterEnabled)
                    resultModels = ApplyTypeFilter(resultModels);

                if (SearchFilterEnabled)
                    resultModels = ApplySearchFilter(resultModels);

                // OrderBy and OrderByDescending with ToList build a new list, so
                // CollectionViewModels keeps its own order even when no filter is enabled.
                resultModels = (SortDirection == ActivitySortDirection.Descending) ?
                                    resultModels.OrderByDescending(x => x.SortDate).ToList() :
                                    resultModels.OrderBy(x => x.SortDate).ToList();

                SetCollectionSource(resultModels);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Flips between ascending and descending, then updates the arrow images and re-runs the
        /// filters so the new order is shown.
        /// </summary>
        private void ChangeSortOrder_Tapped(object sender, EventArgs e)
        {
            SortDirection = SortDirection == ActivitySortDirection.Ascending ?
                                                        ActivitySortDirection.Descending :
                                                        ActivitySortDirection.Ascending;
            ApplySortOrder();
        }

        private void ApplySortOrder()
        {
            SetSortImage();
            PerformSearchAndFilter();
        }

        /// <summary>
        /// Runs on the main thread because it changes visible controls. Exactly one of the two
        /// arrows is visible for either direction.
        /// </summary>
        private void SetSortImage()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DownArrowImage.IsVisible = SortDirection == ActivitySortDirection.Descending;
                UpArrowImage.IsVisible = SortDirection == ActivitySortDirection.Ascending;
            });
        }

        #endregion
        #endregion

        #region General UI Filter Event Handlers
        /// <summary>
        /// The clear handlers disable the filter and then refresh, because the Disable methods for
        /// type and date do not refresh on their own.
        /// </summary>
        private void ClearTypeFilter_Tapped(object sender, EventArgs e)
        {
            DisableTypeFilter();
            PerformSearchAndFilter();
        }

        private void ClearDateFilter_Tapped(object sender, EventArgs e)
        {
            DisableDateFilter();
            PerformSearchAndFilter();
        }
        #endregion

        #region Action Event Handlers

        /// <summary>
        /// FilterType is set before EnableTypeFilter because that method does not set it. Date and
        /// search are cleared so that only unread incoming requests remain.
        /// </summary>
        private void ViewNewRequests_Tapped(object sender, EventArgs e)
        {
            FilterType = MoneyTransferFilterType.NewRequests;

            EnableTypeFilter();
            DisableDateFilter();
            DisableSearchFilter();

            // DisableSearchFilter has already refreshed the list. This call replaces that result
            // with the type filter applied to the whole collection, without the SortDate ordering
            // step.
            var resultModels = ApplyTypeFilter(CollectionViewModels);
            SetCollectionSource(resultModels);
        }
        #endregion

        /// <summary>
        /// Chooses which ownership setups apply to the model's Type. Combined types run two setups
        /// in a row, and each one changes and returns the same model. For example,
        /// RequestWithTransfer runs the transfer setup and then the request setup. Unknown types
        /// come back unchanged.
        /// </summary>
        private ListViewModel SetupModel(ListViewModel model)
        {
            switch (model.Type)
            {
                case MoneyTransferType.SingleRequest:
                    return SetupRequestOwnership(model);
                case MoneyTransferType.RequestWithScheduledPayment:
                    model = SetupRequestOwnership(model);
                    return SetupScheduledPaymentOwnership(model);
                case MoneyTransferType.SingleTransfer:
                    return SetupTransferOwnership(model);
                case MoneyTransferType.SingleScheduledPaymentTransfer:
                    model = SetupTransferOwnership(model);
                    return SetupScheduledPaymentOwnership(model);
                case MoneyTransferType.RequestWithTransfer:
                    model = SetupTransferOwnership(model);
                    return SetupRequestOwnership(model);
                case MoneyTransferType.ScheduledPayment:
                case MoneyTransferType.CanceledScheduledPayment:
                case MoneyTransferType.UpcomingScheduledPayment:
                    return SetupScheduledPaymentOwnership(model);
                default:
                    return model;
            }
        }

        /// <summary>
        /// The displayed name is always the coparent's. Only the initials and
        /// IsScheduledPaymentSource depend on whether the payment's source customer is the current
        /// user.
        /// </summary>
        private ListViewModel SetupScheduledPaymentOwnership(ListViewModel model)
        {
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

        /// <summary>
        /// The request counts as the user's when its DestinationCustomerId equals the current
        /// customer's Id. A null id falls to the coparent branch.
        /// </summary>
        private ListViewModel SetupRequestOwnership(ListViewModel model)
        {
            int? requestSourceId = model.Request.DestinationCustomerId;
            model.RequestUserName = MtManager.CoparentName;

            if (requestSourceId.HasValue && IsCustomerIdUserId(requestSourceId.Value))
            {
                model.RequestInitials = MtManager.UserInitials;
                model.IsRequestSource = true;
            }

            else
            {
                model.RequestInitials = MtManager.CoparentInitials;
                model.IsRequestSource = false;
            }

            // Initials are set only for Rejected or Approved, and other statuses leave
            // RequestUpdateInitials untouched. For example, if IsRequestSource is true and the
            // request is Approved, the coparent's initials are shown; if it is Rejected, the
            // user's are shown.
            if (model.Request.Status == global::ALRITRA.Core.Models.MoneyTransfer.MoneyTransferRequestStatus.Rejected)
            {
                model.RequestUpdateInitials = model.IsRequestSource ? MtManager.UserInitials : MtManager.CoparentInitials;
            }
            else if (model.Request.Status == global::ALRITRA.Core.Models.MoneyTransfer.MoneyTransferRequestStatus.Approved)
            {
                model.RequestUpdateInitials = model.IsRequestSource ? MtManager.CoparentInitials : MtManager.UserInitials;
            }

            return model;
        }

        /// <summary>
        /// A transfer counts as the user's when its source funding source id is one of
        /// MtManager.FundingSources. A null id, or an empty funding-source list, gives the coparent
        /// branch.
        /// </summary>
        private ListViewModel SetupTransferOwnership(ListViewModel model)
        {
            int? transferSourceId = model.Transfer.SourceFundingSourceId;
            model.TransferUserName = MtManager.CoparentName;

            if (transferSourceId.HasValue && IsInFundingSources(transferSourceId.Value))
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
            return MtManager.FundingSources.Any(X => X.Id == fundingSourceId);
        }

        private bool IsCustomerIdUserId(int customerId)
        {
            return MtManager.Customer.Id == customerId;
        }

        /// <summary>
        /// The sender must be a StackLayout whose BindingContext is a ListViewModel. Otherwise
        /// model is null and the exception is reported. With several upcoming payments, the list
        /// switches to the UpcomingScheduledPayments filter; with one, its details page opens
        /// instead.
        /// </summary>
        private async void UpcomingScheduledPayments_Tapped(object sender, EventArgs e)
        {
            try
            {
                var model = (sender as StackLayout).BindingContext as ListViewModel;

                if (model.HasMultipleUpcomingPayments)
                {
                    FilterType = MoneyTransferFilterType.UpcomingScheduledPayments;

                    EnableTypeFilter();
                    DisableDateFilter();
                    DisableSearchFilter();

                    var resultModels = ApplyTypeFilter(CollectionViewModels);
                    SetCollectionSource(resultModels);
                }
                else
                {
                    await PushNavigationPage(new ScheduledPaymentDetailsPage(MtManager, model), false, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
