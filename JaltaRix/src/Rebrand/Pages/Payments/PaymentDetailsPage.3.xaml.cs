/*
 * Builds, in code, the view tree for one payment entry: a padded stack holding a bordered card
 * with a header row (avatar, title, failure icon, amount), a details row (date, fee) and a message
 * box that shows only when needed. Every binding is given by a property name of
 * PaymentItemListViewModel. The names are resolved against whatever BindingContext the returned
 * root gets at runtime, so this method sets no data itself.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PaymentDetailsPage : BaseSubPage<PaymentDetailsPageViewModel>
{
    private sealed partial class PaymentItemTemplate
    {
        /// <summary>
        /// Each call creates a fresh, unshared set of views. The result is returned as object, so
        /// the caller sees only the root layout.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // The 8-unit top and bottom padding spaces consecutive cards apart.
            var root = new ListStackLayout
            {
                Padding = new Thickness(0, 8, 0, 8)
            };

            // Both resource keys must exist in the application resources and hold Color values, or
            // the lookup or cast fails. The card has only bottom padding because each row sets its
            // own insets.
            var card = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["NeutralsWhite"],
                HasShadow = false,
                CornerRadius = 5f,
                Padding = new Thickness(0, 0, 0, 16),
                BorderColor = (Color)Application.Current.Resources["NeutralsBorderGray"]
            };

            var cardContent = new ListStackLayout();

            var headerRow = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(8, 12, 12, 0),
                Spacing = 8
            };

            var avatar = new UserAvatarNew();
            avatar.SetBinding(UserAvatarNew.InitialsProperty, nameof(PaymentItemListViewModel.InitialsText));
            // Size and current-user flag are fixed values, not bindings, so every item shows the
            // same small avatar, never marked as the current user.
            avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Small);
            avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
            headerRow.Children.Add(avatar);

            var titleLabel = new PaymentTitleLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.TitleText));
            headerRow.Children.Add(titleLabel);

            // Requested and minimum sizes are both 16, so the icon keeps its size in a crowded
            // row.
            var failureIcon = new SVGIcon
            {
                HeightRequest = 16,
                MinimumHeightRequest = 16,
                WidthRequest = 16,
                MinimumWidthRequest = 16
            };
            failureIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
            failureIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentItemListViewModel.ShowFailureAlert));
            headerRow.Children.Add(failureIcon);

            // The title's StartAndExpand takes the spare width, which pushes the amount to the
            // right edge.
            var amountLabel = new PaymentUSDLabel
            {
                HorizontalOptions = LayoutOptions.End
            };
            amountLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.AmountText));
            // Colour and decoration come from the view model, so per-payment styling is decided
            // there.
            amountLabel.SetBinding(Label.TextColorProperty, nameof(PaymentItemListViewModel.AmountTextColor));
            amountLabel.SetBinding(Label.TextDecorationsProperty, nameof(PaymentItemListViewModel.AmountTextDecoration));
            headerRow.Children.Add(amountLabel);

            cardContent.Children.Add(headerRow);

            // The 36-unit left inset is shared with the message frame, so the date and message
            // start at the same column.
            var detailsRow = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(36, 0, 12, 0),
                Spacing = 8
            };

            var dateLabel = new PaymentDateLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            dateLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.DateText));
            detailsRow.Children.Add(dateLabel);

            // This label is styled inline with a gray colour and size 14, rather than through a
            // dedicated label type.
            var feeLabel = new BCLabel
            {
                HorizontalOptions = LayoutOptions.End,
                TextColor = (Color)Application.Current.Resources["NeutralsGray"],
                FontSize = 14
            };
            feeLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.FeeText));
            detailsRow.Children.Add(feeLabel);

            cardContent.Children.Add(detailsRow);

            var messageFrame = new PaymentCoparentMessageFrame
            {
                Margin = new Thickness(36, 16, 16, 0)
            };
            // Hiding the frame also hides the message label, because the label is the frame's
            // content.
            messageFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentItemListViewModel.ShowMessage));

            var messageLabel = new PaymentCoparentMessageLabel();
            messageLabel.SetBinding(Label.TextProperty, nameof(PaymentItemListViewModel.MessageText));
            messageFrame.SetValue(ContentView.ContentProperty, messageLabel);

            cardContent.Children.Add(messageFrame);

            card.Content = cardContent;
            root.Children.Add(card);

            return root;
        }
    }
}
