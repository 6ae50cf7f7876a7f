/*
 * Turns the TemplateType already computed on each payment view model into one of seven prebuilt
 * templates. All layout decisions (single or two items, alternating, coparent, unseen) therefore
 * live in the view model, and this class only maps enum values to templates. The templates are
 * created once in the constructor and reused for every row.
 */
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Templates.Features.Payments;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class PaymentsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The field names match the view types in Templates.Features.Payments, so the constructor
        /// gives each typeof the full type path rather than a name that would resolve to the field.
        /// </summary>
        readonly DataTemplate SingleItemTemplate;
        readonly DataTemplate TwoItemTemplate;
        readonly DataTemplate TwoItemAlternatingTemplate;
        readonly DataTemplate CoparentSingleItemTemplate;
        readonly DataTemplate CoparentTwoItemTemplate;
        readonly DataTemplate CoparentTwoItemAlternatingTemplate;
        readonly DataTemplate UnseenItemTemplate;

        public PaymentsTemplateSelector()
        {
            SingleItemTemplate = new DataTemplate(typeof(Templates.Features.Payments.SingleItemTemplate));
            TwoItemTemplate = new DataTemplate(typeof(Templates.Features.Payments.TwoItemTemplate));
            TwoItemAlternatingTemplate = new DataTemplate(typeof(Templates.Features.Payments.TwoItemAlternatingTemplate));
            CoparentSingleItemTemplate = new DataTemplate(typeof(Templates.Features.Payments.CoparentSingleItemTemplate));
            CoparentTwoItemTemplate = new DataTemplate(typeof(Templates.Features.Payments.CoparentTwoItemTemplate));
            CoparentTwoItemAlternatingTemplate = new DataTemplate(typeof(Templates.Features.Payments.CoparentTwoItemAlternatingTemplate));
            UnseenItemTemplate = new DataTemplate(typeof(Templates.Features.Payments.UnseenItemTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // There is no catch here, so a null or other-typed item throws either at this cast or
            // when TemplateType is read.
            var model = (PaymentsCollectionViewModel)item;
            // Each DisplayTemplateType case returns the template of the same name, and any other
            // enum value falls through to return null.
            switch (model.TemplateType)
            {
                case DisplayTemplateType.SingleItemTemplate:
                    return SingleItemTemplate;
                case DisplayTemplateType.TwoItemTemplate:
                    return TwoItemTemplate;
                case DisplayTemplateType.CoparentSingleItemTemplate:
                    return CoparentSingleItemTemplate;
                case DisplayTemplateType.CoparentTwoItemTemplate:
                    return CoparentTwoItemTemplate;
                case DisplayTemplateType.TwoItemAlternatingTemplate:
                    return TwoItemAlternatingTemplate;
                case DisplayTemplateType.CoparentTwoItemAlternatingTemplate:
                    return CoparentTwoItemAlternatingTemplate;
                case DisplayTemplateType.UnseenItemTemplate:
                    return UnseenItemTemplate;
            }

            return null;
        }
    }
}
