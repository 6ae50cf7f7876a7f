using System;
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;

namespace JaltaRix.Classes.TemplateSelectors
{
    /// <summary>
    /// Chooses the row of a scheduled payment's details list: the scheduled payment itself, a
    /// canceled one, a request, or one of its transfers. The page's XAML gives the four templates.
    /// </summary>
    public class DetailsPageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Transfer { get; set; }
        public DataTemplate Request { get; set; }
        public DataTemplate ScheduledPayment { get; set; }
        public DataTemplate CanceledScheduledPayment { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var model = (ListViewModel)item;
                switch (model.Type)
                {
                    case MoneyTransferType.ScheduledPayment:
                    case MoneyTransferType.UpcomingScheduledPayment:
                        return ScheduledPayment;
                    case MoneyTransferType.CanceledScheduledPayment:
                        return CanceledScheduledPayment;
                    case MoneyTransferType.SingleRequest:
                    case MoneyTransferType.RequestWithTransfer:
                    case MoneyTransferType.RequestWithScheduledPayment:
                        return Request;
                    default:
                        return Transfer;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
