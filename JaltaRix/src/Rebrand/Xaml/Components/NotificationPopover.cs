/*
 * Builds a popup that shows a logo, a centered bold title and a centered text under a header, with
 * the header's close tap dismissing it. The constructor wires the header's OnCloseTapped event to
 * Close, which awaits ClosePopup. The header and body are stacked with no gap and pushed to the
 * bottom of the page.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A slide-up notice with a header, a bold title and a text (e.g. the Info Library's max tabs
    /// and max cards notices); the header's close closes it. Laid out as GenericErrorPopover.
    /// </summary>
    public class NotificationPopover : BaseBCPopupPage
    {
        public NotificationPopover(string title, string text)
        {
            var popupHeader = new PopupHeader();
            // Close is async void, so raising OnCloseTapped does not wait for the popup to finish
            // closing.
            popupHeader.OnCloseTapped += Close;

            var titleLabel = new BCLabelBold { Text = title, FontSize = 18, HorizontalTextAlignment = TextAlignment.Center };
            // Colours are set as dynamic resources, so they follow any later change to those
            // resource keys.
            titleLabel.SetDynamicResource(Label.TextColorProperty, "NeutralsCharcoal");

            var textLabel = new BCLabel { Text = text, FontSize = 16, HorizontalTextAlignment = TextAlignment.Center };
            textLabel.SetDynamicResource(Label.TextColorProperty, "NeutralsCharcoal");

            var body = new PageStackLayout { Padding = 16, Spacing = 16 };
            body.SetDynamicResource(BackgroundColorProperty, "DefaultPageBackgroundColor");
            body.Children.Add(new SVGIcon { ResourceId = "global-logos-color-symbol-only.svg", WidthRequest = 57, HeightRequest = 34, HorizontalOptions = LayoutOptions.Center });
            body.Children.Add(titleLabel);
            body.Children.Add(textLabel);

            // With zero spacing and padding, the body sits directly under the header.
            Content = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { popupHeader, body }
            };
        }

        private async void Close()
        {
            await ClosePopup();
        }
    }
}
