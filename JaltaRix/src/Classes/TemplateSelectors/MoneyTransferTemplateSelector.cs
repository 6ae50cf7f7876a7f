/*
 * Picks the activity row cell for each item from its MoneyTransferType, with each of the nine
 * templates built once and shared by every row. Unlike the scheduled payment details list,
 * scheduled payment transfers and wallet transfers get their own cells here, and only a single
 * request is looked at further, by its request's status.
 */
using System;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates;
using Xamarin.Forms;

namespace JaltaRix.Classes.TemplateSelectors
{
    /// <summary>
    /// Chooses the row of the payments activity list by the row's MoneyTransferType; a declined or
    /// canceled request gets its own row.
    /// </summary>
    public class MoneyTransferTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate Transfer = new DataTemplate(typeof(TransferViewCell));
        private readonly DataTemplate WalletTransfer = new DataTemplate(typeof(WalletTransferViewCell));
        private readonly DataTemplate Request = new DataTemplate(typeof(RequestViewCell));
        private readonly DataTemplate DeclinedOrCanceledRequest = new DataTemplate(typeof(DeclinedOrCanceledRequestViewCell));
        private readonly DataTemplate RequestWithTransfer = new DataTemplate(typeof(RequestWithTransferViewCell));
        private readonly DataTemplate RequestWithScheduledPayment = new DataTemplate(typeof(RequestWithScheduledPaymentViewCell));
        private readonly DataTemplate ScheduledPayment = new DataTemplate(typeof(ScheduledPaymentViewCell));
        private readonly DataTemplate ScheduledPaymentTransfer = new DataTemplate(typeof(ScheduledPaymentTransferViewCell));
        private readonly DataTemplate CanceledScheduledPayment = new DataTemplate(typeof(CanceledScheduledPaymentViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // A row item of another type makes this cast throw, and a null item throws when
                // its Type is read; both land in the catch below.
                var model = (ListViewModel)item;
                switch (model.Type)
                {
                    case MoneyTransferType.SingleRequest:
                        // A single request with no Request object, or with any status other than
                        // Declined or Canceled, gets the normal request cell.
                        return model.Request != null && (model.Request.Status == MoneyTransferRequestStatus.Declined || model.Request.Status == MoneyTransferRequestStatus.Canceled)
                            ? DeclinedOrCanceledRequest
                            : Request;
                    case MoneyTransferType.RequestWithTransfer:
                        return RequestWithTransfer;
                    case MoneyTransferType.RequestWithScheduledPayment:
                        return RequestWithScheduledPayment;
                    case MoneyTransferType.ScheduledPayment:
                    case MoneyTransferType.UpcomingScheduledPayment:
                        // An upcoming scheduled payment uses the same cell as a scheduled payment.
                        return ScheduledPayment;
                    case MoneyTransferType.SingleScheduledPaymentTransfer:
                        return ScheduledPaymentTransfer;
                    case MoneyTransferType.CanceledScheduledPayment:
                        return CanceledScheduledPayment;
                    case MoneyTransferType.WalletTransfer:
                        return WalletTransfer;
                    default:
                        // Every type not named above, plain transfers included, gets the transfer
                        // cell.
                        return Transfer;
                }
            }
            catch (Exception e)
            {
                // The error is reported and the row gets no template.
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
