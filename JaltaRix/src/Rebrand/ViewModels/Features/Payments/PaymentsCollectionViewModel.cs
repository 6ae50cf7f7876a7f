/*
 * Builds one display entry for a payments list from a transfer, request or scheduled payment
 * response and the MoneyTransferManager that holds the related records. Each static builder sets a
 * collection kind, one or two PaymentItemListViewModel items and a sort date, then picks a
 * template. The item builders on PaymentItemListViewModel turn each response into an item. Related
 * requests and scheduled payments are looked up in the manager's Requests and ScheduledPayments
 * lists by the transfer's link ids. The template choice rests on each item's IsItemCreator flag,
 * read only after the items are built.
 */
using System;
using System.Linq;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    /// <summary>
    /// Display entry for one row of the payments list, built through the static Build methods
    /// rather than by setting properties directly.
    /// </summary>
    public class PaymentsCollectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by every builder; in the two-item entries it holds the transfer, or the response to
        /// a request or scheduled payment.
        /// </summary>
        public PaymentItemListViewModel PrimaryItem { get; set; }

        /// <summary>
        /// Left null by the single-item builders. BuildSingleScheduledPaymentViewModel tests it for
        /// null to choose between its one-item and two-item templates.
        /// </summary>
        public PaymentItemListViewModel SecondaryItem { get; set; }

        /// <summary>
        /// Each builder sets this to the source's LastUpdatedWhen, or to CreatedWhen when
        /// LastUpdatedWhen is null.
        /// </summary>
        public DateTimeOffset SortByDate { get; set; }

        public DisplayCollectionType CollectionType { get; set; }

        public DisplayTemplateType TemplateType { get; set; }

        /// <summary>
        /// Wraps a transfer with no linked request or payment as a single item; the item gets the
        /// same fallback date as SortByDate.
        /// </summary>
        public static PaymentsCollectionViewModel BuildSingleTransferViewModel(GetMoneyTransferResponse transfer, MoneyTransferManager moneyTransferManager)
        {

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel
            {
                CollectionType = DisplayCollectionType.Transfer,
                SortByDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen,
                PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransfer(transfer, transfer.LastUpdatedWhen ?? transfer.CreatedWhen, moneyTransferManager)
            };

            // The item is built before this line runs, so its IsItemCreator flag is already known
            // when the template is picked.
            collectionViewModel.TemplateType = collectionViewModel.PrimaryItem.IsItemCreator ? DisplayTemplateType.SingleItemTemplate : DisplayTemplateType.CoparentSingleItemTemplate;

            return collectionViewModel;

        }

        /// <summary>
        /// Pairs a transfer with the request it answers. The transfer is the primary item and the
        /// request is the secondary item.
        /// </summary>
        public static PaymentsCollectionViewModel BuildTransferWithRequestViewModel(GetMoneyTransferResponse transfer, MoneyTransferManager moneyTransferManager)
        {

            // First throws InvalidOperationException if the manager's Requests has no entry whose
            // Id equals the transfer's MoneyTransferRequestId.
            var relatedRequest = moneyTransferManager.Requests.First(x => x.Id == transfer.MoneyTransferRequestId);

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel()
            {
                CollectionType = DisplayCollectionType.TransferWithRequest,
                SortByDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen,
                PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransfer(transfer, transfer.LastUpdatedWhen ?? transfer.CreatedWhen, moneyTransferManager),
                SecondaryItem = PaymentItemListViewModel.BuildViewModelForRequest(relatedRequest, moneyTransferManager)
            };

            // Only the transfer item in the pair keeps its message shown.
            collectionViewModel.SecondaryItem.ShowMessage = false;
            // These four branches cover every combination of the two IsItemCreator flags, so
            // exactly one of them sets the template. For example, primary true and secondary false
            // picks TwoItemAlternatingTemplate. If both are false, CoparentTwoItemTemplate is
            // picked.
            if (collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemTemplate;
            }
            else if (collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemAlternatingTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemAlternatingTemplate;
            }

            return collectionViewModel;

        }

        /// <summary>
        /// Pairs a transfer with the one-off scheduled payment that produced it. Unlike the other
        /// transfer builders, the transfer item is given CreatedWhen rather than the fallback date.
        /// </summary>
        public static PaymentsCollectionViewModel BuildTransferWithScheduledPaymentViewModel(GetMoneyTransferResponse transfer, MoneyTransferManager moneyTransferManager)
        {

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel
            {
                CollectionType = DisplayCollectionType.TransferWithScheduledPayment,
                PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransfer(transfer, transfer.CreatedWhen, moneyTransferManager)
            };

            // Here the message is hidden on the transfer item rather than on the linked item.
            collectionViewModel.PrimaryItem.ShowMessage = false;

            // First throws InvalidOperationException if no scheduled payment matches the
            // transfer's MoneyTransferScheduledPaymentId.
            var relatedScheduledPayment = moneyTransferManager.ScheduledPayments.First(x => x.Id == transfer.MoneyTransferScheduledPaymentId);

            collectionViewModel.SecondaryItem = PaymentItemListViewModel.BuildViewModelForScheduledPayment(relatedScheduledPayment, moneyTransferManager);
            // SortByDate still uses LastUpdatedWhen when present, even though the primary item was
            // built with CreatedWhen.
            collectionViewModel.SortByDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;

            // The template choice is the same four-way choice as in
            // BuildTransferWithRequestViewModel.
            if (collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemTemplate;
            }
            else if (collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemAlternatingTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemAlternatingTemplate;
            }

            return collectionViewModel;

        }

        /// <summary>
        /// Same steps as BuildTransferWithScheduledPaymentViewModel, except the linked record is
        /// built with the recurring-payment item builder.
        /// </summary>
        public static PaymentsCollectionViewModel BuildTransferWithRecurringPaymentViewModel(GetMoneyTransferResponse transfer, MoneyTransferManager moneyTransferManager)
        {

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel
            {
                CollectionType = DisplayCollectionType.TransferWithRecurringPayment,
                PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransfer(transfer, transfer.CreatedWhen, moneyTransferManager)
            };

            collectionViewModel.PrimaryItem.ShowMessage = false;

            // Recurring payments are found in the same ScheduledPayments list, matched by the same
            // MoneyTransferScheduledPaymentId, and First throws if none matches.
            var relatedRecurringPayment = moneyTransferManager.ScheduledPayments.First(x => x.Id == transfer.MoneyTransferScheduledPaymentId);

            collectionViewModel.SecondaryItem = PaymentItemListViewModel.BuildViewModelForRecurringPayment(relatedRecurringPayment, moneyTransferManager);
            collectionViewModel.SortByDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;

            if (collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemTemplate;
            }
            else if (collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.TwoItemAlternatingTemplate;
            }
            else if (!collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
            {
                collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemAlternatingTemplate;
            }

            return collectionViewModel;

        }

        /// <summary>
        /// A request that has been declined or accepted shows as two items, with the response above
        /// the request. Any other status shows the request alone.
        /// </summary>
        public static PaymentsCollectionViewModel BuildSingleRequestViewModel(GetMoneyTransferRequestResponse request, MoneyTransferManager moneyTransferManager)
        {

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel();

            if (request.Status == ALRITRA.Core.Models.MoneyTransfer.MoneyTransferRequestStatus.Declined ||
                request.Status == ALRITRA.Core.Models.MoneyTransfer.MoneyTransferRequestStatus.Accepted)
            {
                collectionViewModel.CollectionType = DisplayCollectionType.RequestWithResponse;
                // Both items are built from the same request object: once as its response and once
                // as the request itself.
                collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForRequestResponse(request, moneyTransferManager);
                collectionViewModel.SecondaryItem = PaymentItemListViewModel.BuildViewModelForRequest(request, moneyTransferManager);
                collectionViewModel.SecondaryItem.ShowMessage = false;
                // The sort date is the request's own date, so an answered request sorts by when
                // its status last changed, if LastUpdatedWhen is set.
                collectionViewModel.SortByDate = request.LastUpdatedWhen ?? request.CreatedWhen;

                // The template choice is the same four-way choice on the two IsItemCreator flags
                // as in the transfer builders.
                if (collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
                {
                    collectionViewModel.TemplateType = DisplayTemplateType.TwoItemTemplate;
                }
                else if (!collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
                {
                    collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemTemplate;
                }
                else if (collectionViewModel.PrimaryItem.IsItemCreator && !collectionViewModel.SecondaryItem.IsItemCreator)
                {
                    collectionViewModel.TemplateType = DisplayTemplateType.TwoItemAlternatingTemplate;
                }
                else if (!collectionViewModel.PrimaryItem.IsItemCreator && collectionViewModel.SecondaryItem.IsItemCreator)
                {
                    collectionViewModel.TemplateType = DisplayTemplateType.CoparentTwoItemAlternatingTemplate;
                }

            }
            else
            {
                collectionViewModel.CollectionType = DisplayCollectionType.Request;
                collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForRequest(request, moneyTransferManager);
                collectionViewModel.SortByDate = request.LastUpdatedWhen ?? request.CreatedWhen;
                // Default template for an unanswered request. It may be replaced on the next
                // check.
                collectionViewModel.TemplateType = collectionViewModel.PrimaryItem.IsItemCreator ? DisplayTemplateType.SingleItemTemplate : DisplayTemplateType.CoparentSingleItemTemplate;

                // A request that the other party created and that has no ViewedWhen gets the
                // unseen template instead. For example, IsItemCreator false with ViewedWhen null
                // picks UnseenItemTemplate.
                if (!collectionViewModel.PrimaryItem.IsItemCreator && request.ViewedWhen == null)
                {
                    collectionViewModel.TemplateType = DisplayTemplateType.UnseenItemTemplate;
                }
            }

            return collectionViewModel;

        }

        /// <summary>
        /// Shows a scheduled payment as either one-off or recurring. Once it is no longer Active,
        /// it is shown as two items, with a transfer-response item placed above it.
        /// </summary>
        public static PaymentsCollectionViewModel BuildSingleScheduledPaymentViewModel(GetMoneyTransferScheduledPaymentResponse scheduledPayment, MoneyTransferManager moneyTransferManager)
        {

            PaymentsCollectionViewModel collectionViewModel = new PaymentsCollectionViewModel();

            if (scheduledPayment.Repeat == false)
            {
                collectionViewModel.CollectionType = DisplayCollectionType.ScheduledPayment;
                collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForScheduledPayment(scheduledPayment, moneyTransferManager);

                // The already built payment item moves to SecondaryItem, and a new response item
                // takes its place as PrimaryItem. The order of these two assignments matters:
                // swapping them would lose the payment item.
                if (scheduledPayment.Status != ALRITRA.Core.Models.MoneyTransfer.MoneyTransferScheduledPaymentStatus.Active)
                {
                    collectionViewModel.SecondaryItem = collectionViewModel.PrimaryItem;
                    collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransferResponse(scheduledPayment, moneyTransferManager);
                }
            }
            else
            {
                // Same as the one-off branch, except the payment item is built with the recurring
                // builder.
                collectionViewModel.CollectionType = DisplayCollectionType.RecurringPayment;
                collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForRecurringPayment(scheduledPayment, moneyTransferManager);

                if (scheduledPayment.Status != ALRITRA.Core.Models.MoneyTransfer.MoneyTransferScheduledPaymentStatus.Active)
                {
                    collectionViewModel.SecondaryItem = collectionViewModel.PrimaryItem;
                    collectionViewModel.PrimaryItem = PaymentItemListViewModel.BuildViewModelForTransferResponse(scheduledPayment, moneyTransferManager);
                }
            }

            // Set once after both branches, since both read the same dates from scheduledPayment.
            collectionViewModel.SortByDate = scheduledPayment.LastUpdatedWhen ?? scheduledPayment.CreatedWhen;

            // Unlike the other two-item builders, only PrimaryItem's IsItemCreator is read here.
            // The alternating templates are never chosen for these entries.
            if (collectionViewModel.SecondaryItem != null)
            {
                collectionViewModel.TemplateType = collectionViewModel.PrimaryItem.IsItemCreator ? DisplayTemplateType.TwoItemTemplate : DisplayTemplateType.CoparentTwoItemTemplate;
            }
            else
            {
                collectionViewModel.TemplateType = collectionViewModel.PrimaryItem.IsItemCreator ? DisplayTemplateType.SingleItemTemplate : DisplayTemplateType.CoparentSingleItemTemplate;
            }

            return collectionViewModel;

        }

    }
}
