/*
 * Renders a footer bar of navigation tabs and turns tab taps into navigation requests. The
 * constructor resolves the main navigation service, builds the XAML-defined tabs, then queues the
 * highlighting of `SelectedTab` on the main thread. Each tap handler asks the navigation service
 * to open one feature, and any exception it raises is reported through `RaygunHelper` instead of
 * escaping.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.Rebrand.Enums;
using JaltaRix.Services;
using JaltaRix.Services.Interfaces;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationFooter : ContentView
    {
        /// <summary>
        /// Bindable so pages can bind or style it; it defaults to true, so the separator shows
        /// unless a page turns it off.
        /// </summary>
        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(NavigationFooter),
                true, defaultBindingMode: BindingMode.OneWay);

        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }

        /// <summary>
        /// A plain property, not a bindable one, so setting it raises no change notice. It is read
        /// once, in the queued callback from the constructor, and a later change does not
        /// re-highlight the footer.
        /// </summary>
        public NavigationFooterTabEnum SelectedTab { get; set; }

        protected readonly IMainNavigationService _mainNavigationService;

        public NavigationFooter()
        {
            // Resolved before `InitializeComponent`, so `Startup.ServiceProvider` must be built
            // and hold a registration before any footer is created, including one declared in
            // XAML.
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();

            InitializeComponent();

            // The queued callback runs after the constructor returns, so a `SelectedTab` value set
            // by XAML attributes or by the parent page is already in place when the highlight is
            // applied.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetSelectedTab(SelectedTab);
            });
        }

        private void SetSelectedTab(NavigationFooterTabEnum selectedTab)
        {
            // Every listed case casts the result to `Color`, so the resource must exist and hold a
            // `Color` whenever a listed tab is selected.
            Application.Current.Resources.TryGetValue("NavigationFooterSelectedFontColor", out object selectedTabTextColor);

            switch (selectedTab)
            {
                // Any value not listed here leaves every tab in its default, unselected look. No
                // branch clears another tab, so the highlighting is meant to be applied once per
                // footer.
                default:
                    break;
                case NavigationFooterTabEnum.Messages:
                    MessagesTab.IsSelected = true;
                    MessagesIcon.BrushColor = (Color)selectedTabTextColor;
                    MessagesIcon.ResourceId = "bc-icons-features-messages-dark-gray.svg";
                    MessagesLabel.TextColor = (Color)selectedTabTextColor;
                    break;
                case NavigationFooterTabEnum.Calling:
                    CallingTab.IsSelected = true;
                    CallingIcon.BrushColor = (Color)selectedTabTextColor;
                    CallingIcon.ResourceId = "new-icon-calling-selected.svg";
                    CallingLabel.TextColor = (Color)selectedTabTextColor;
                    break;
                case NavigationFooterTabEnum.Calendar:
                    CalendarTab.IsSelected = true;
                    CalendarIcon.BrushColor = (Color)selectedTabTextColor;
                    CalendarIcon.ResourceId = "new-icon-calendar-selected.svg";
                    CalendarLabel.TextColor = (Color)selectedTabTextColor;
                    break;
                case NavigationFooterTabEnum.Payments:
                    PaymentsTab.IsSelected = true;
                    PaymentsIcon.BrushColor = (Color)selectedTabTextColor;
                    PaymentsIcon.ResourceId = "new-icon-payments-selected.svg";
                    PaymentsLabel.TextColor = (Color)selectedTabTextColor;
                    break;
                case NavigationFooterTabEnum.Menu:
                    MenuTab.IsSelected = true;
                    MenuIcon.BrushColor = (Color)selectedTabTextColor;
                    MenuIcon.ResourceId = "new-icon-bar-menu-selected.svg";
                    MenuLabel.TextColor = (Color)selectedTabTextColor;
                    break;
            }
        }

        /// <summary>
        /// The handler is `async void` because it is an event handler. The catch keeps a navigation
        /// failure from being rethrown on the UI context, where nothing could observe it.
        /// </summary>
        private async void MessagesTapped_Async(object sender, EventArgs args)
        {
            try
            {
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Messaging, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CallingTapped_Async(object sender, EventArgs args)
        {
            try
            {
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Calling, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CalendarTapped(object sender, EventArgs args)
        {
            try
            {
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Calendar, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PaymentsTapped(object sender, EventArgs args)
        {
            try
            {
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Payments, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SidebarMenuTapped_Async(object sender, EventArgs args)
        {
            try
            {
                // The sidebar tab opens the `NavigationMenu` feature instead of switching to a
                // content feature like the other tabs.
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.NavigationMenu, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
