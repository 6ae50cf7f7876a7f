/*
 * Picks the payment history row layout by ownership: SingleItemTemplate when the item's
 * IsItemCreator is true, and CoparentSingleItemTemplate otherwise. Both templates are settable
 * properties, so an unassigned one is returned as null.
 */
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class PaymentsDetailHistoryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SingleItemTemplate { get; set; }
        public DataTemplate CoparentSingleItemTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = (PaymentItemListViewModel)item;

            if(model.IsItemCreator)
            {
                return SingleItemTemplate;
            }

            return CoparentSingleItemTemplate;
        }
    }
}
