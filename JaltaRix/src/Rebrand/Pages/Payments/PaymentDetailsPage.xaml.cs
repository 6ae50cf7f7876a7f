/*
 * Builds in code the visual tree for one payment entry in a list. The tree is a padded outer stack
 * holding a bordered white card, and the card stacks a header row, a details row and a message box
 * that is shown only on request. Every changing value is bound by property name to
 * PaymentItemListViewModel, so each item's binding context must expose those properties. Colors
 * are looked up in Application.Current.Resources while the tree is built, so those keys must
 * already be present.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentDetailsPage : BaseSubPage<PaymentDetailsPageViewModel>
    {
        private sealed partial class PaymentItemTemplate
        {
            /// <summary>
            /// Each call creates new controls, so every list item gets its own tree. The outer
            /// stack is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemLayout = new ListStackLayout();
                // Eight units above and below each card keep neighbouring items apart.
                itemLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 8, 0, 8));

                var card = new Frame();
                // The resource indexer throws if the key is missing, and the cast fails if the
                // stored value is not a Color.
                card.BackgroundColor = (Color)Application.Current.Resources["NeutralsWhite"];
                card.SetValue(Frame.HasShadowProperty, false);
                // The corner radius property holds a float, so the literal is written as a float.
                card.SetValue(Frame.CornerRadiusProperty, 5f);
                // Only bottom padding is set here because each row below supplies its own side and
                // top insets.
                card.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 16));
                card.BorderColor = (Color)Application.Current.Resources["NeutralsBorderGray"];

                var cardContent = new ListStackLayout();

                var headerRow = new ListStackLayout();
                headerRow.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                headerRow.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(8, 12, 12, 0));
                // Spacing is a double property, hence 8.0 rather than 8.
                headerRow.SetValue(StackLayout.SpacingProperty, 8.0);

                var avatar = new UserAvatarNew();
                avatar.SetBinding(UserAvatarNew.InitialsProperty, new Binding(nameof(PaymentItemListViewModel.InitialsText)));
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Small);
                // This flag is fixed to true for every item rather than bound.
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, true);
                headerRow.Children.Add(avatar);

                var titleLabel = new PaymentTitleLabel();
                // StartAndExpand lets the title take the spare width, which pushes the icon and
                // amount to the right edge.
                titleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(PaymentItemListViewModel.TitleText)));
                headerRow.Children.Add(titleLabel);

                var failureIcon = new SVGIcon();
                failureIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-error.svg");
                failureIcon.SetValue(VisualElement.HeightRequestProperty, 16.0);
                failureIcon.SetValue(VisualElement.MinimumHeightRequestProperty, 16.0);
                failureIcon.SetValue(VisualElement.WidthRequestProperty, 16.0);
                failureIcon.SetValue(VisualElement.MinimumWidthRequestProperty, 16.0);
                // The icon stays hidden unless ShowFailureAlert is true.
                failureIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(PaymentItemListViewModel.ShowFailureAlert)));
                headerRow.Children.Add(failureIcon);

                var amountLabel = new PaymentUSDLabel();
                amountLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                amountLabel.SetBinding(Label.TextProperty, new Binding(nameof(PaymentItemListViewModel.AmountText)));
                // Text, color and decorations are bound separately, so the view model controls how
                // the amount looks as well as its value.
                amountLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(PaymentItemListViewModel.AmountTextColor)));
                amountLabel.SetBinding(Label.TextDecorationsProperty, new Binding(nameof(PaymentItemListViewModel.AmountTextDecoration)));
                headerRow.Children.Add(amountLabel);
                cardContent.Children.Add(headerRow);

                var detailsRow = new ListStackLayout();
                detailsRow.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                // A left inset of 36 matches the message frame's left margin, so dates, fees and
                // messages share one indent below the header.
                detailsRow.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(36, 0, 12, 0));
                detailsRow.SetValue(StackLayout.SpacingProperty, 8.0);

                var dateLabel = new PaymentDateLabel();
                dateLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(PaymentItemListViewModel.DateText)));
                detailsRow.Children.Add(dateLabel);

                var feeLabel = new BCLabel();
                feeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                feeLabel.TextColor = (Color)Application.Current.Resources["NeutralsGray"];
                feeLabel.SetValue(Label.FontSizeProperty, 14.0);
                feeLabel.SetBinding(Label.TextProperty, new Binding(nameof(PaymentItemListViewModel.FeeText)));
                detailsRow.Children.Add(feeLabel);
                cardContent.Children.Add(detailsRow);

                var messageFrame = new PaymentMessageFrame();
                messageFrame.SetValue(View.MarginProperty, new Thickness(36, 16, 16, 0));
                // The whole frame, label included, is shown only while ShowMessage is true.
                messageFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(PaymentItemListViewModel.ShowMessage)));

                var messageLabel = new PaymentMessageLabel();
                messageLabel.SetBinding(Label.TextProperty, new Binding(nameof(PaymentItemListViewModel.MessageText)));
                // The label becomes the frame's single content child.
                messageFrame.SetValue(ContentView.ContentProperty, messageLabel);
                cardContent.Children.Add(messageFrame);

                // The stacked rows become the card's content, and the card is then wrapped by the
                // padded outer layout.
                card.SetValue(ContentView.ContentProperty, cardContent);
                itemLayout.Children.Add(card);
                return itemLayout;
            }
        }
    }
}
