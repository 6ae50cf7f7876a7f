/*
 * Builds the grouped list's section header as a grey 24-unit bar showing the group's bound title
 * centered in bold, wrapped in a white container whose bottom padding separates it from the
 * group's items.
 */
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using JaltaRix.ViewModels.InfoLibrary;
using FFImageLoading.Forms;
using FFImageLoading;
using JaltaRix.Classes;
using Rg.Plugins.Popup.Services;
using JaltaRix.Pages.InfoLibrary;

namespace JaltaRix.Pages.InfoLibrary
{
	public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
	{
        #region Templates
        /// <summary>
        /// Static factory, so each call yields an independent template that holds no page instance
        /// state.
        /// </summary>
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The lambda runs once per realized header, so every header gets its own label and
            // layouts.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Resolves against each header's binding context, which is the group object.
                titleLabel.SetBinding(Label.TextProperty, "GroupTitle");

                var headerBar = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.FromHex("#E2E2E2"),
                    HeightRequest = 24,
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                headerBar.Children.Add(titleLabel);

                // Bottom padding of 10 leaves a white strip under the grey bar before the first
                // item.
                var container = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 0, 10),
                    Spacing = 0,
                    BackgroundColor = Color.White
                };
                container.Children.Add(headerBar);

                return container;
            });
        }
		#endregion
	}
}
