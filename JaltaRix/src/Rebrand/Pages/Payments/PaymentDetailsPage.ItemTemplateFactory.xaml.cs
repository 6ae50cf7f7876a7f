/*
 * Builds the template that renders each payment item in a list on the payment details page. The
 * factory lambda creates a fresh set of controls for each item and binds them by property name to
 * that item's data. Each item shows a horizontal header row of initials, title, failure alert and
 * amount, with the date, fee and message stacked below it.
 */
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : JaltaRix.Rebrand.Xaml.Controls.BaseSubPage<PaymentDetailsPageViewModel>
    {
        private static DataTemplate CreatePaymentItemTemplate()
        {
            // Xamarin.Forms calls this lambda each time it needs a new item view, so no controls
            // are shared between items.
            return new DataTemplate(() =>
            {
                var initialsLabel = new Label();
                // nameof only supplies the path string; the binding is resolved at runtime against
                // the BindingContext inherited from the returned root.
                initialsLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.InitialsText));

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.TitleText));

                var failureAlert = new StackLayout();
                // The alert container is shown only while ShowFailureAlert is true.
                failureAlert.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentItemListViewModel.ShowFailureAlert));

                var amountLabel = new Label();
                amountLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.AmountText));
                // The amount's colour and text decorations are bound as well, so the view model
                // alone decides its styling.
                amountLabel.SetBinding(Label.TextColorProperty, nameof(PaymentItemListViewModel.AmountTextColor));
                amountLabel.SetBinding(Label.TextDecorationsProperty, nameof(PaymentItemListViewModel.AmountTextDecoration));

                var dateLabel = new Label();
                dateLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.DateText));

                var feeLabel = new Label();
                feeLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.FeeText));

                var messageLabel = new Label();
                // When ShowMessage is false the label is hidden, and the vertical stack gives its
                // space to the other rows.
                messageLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentItemListViewModel.ShowMessage));
                messageLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.MessageText));

                return new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            // This inner stack forms the header row; the outer stack keeps its
                            // default vertical orientation.
                            Orientation = StackOrientation.Horizontal,
                            Children = { initialsLabel, titleLabel, failureAlert, amountLabel }
                        },
                        dateLabel,
                        feeLabel,
                        messageLabel
                    }
                };
            });
        }
    }
}
