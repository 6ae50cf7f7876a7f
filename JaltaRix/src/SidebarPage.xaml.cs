/*
 * Builds the side menu's list of options and turns a tap on one into navigation on the INavigation
 * passed to the constructor. PopulateMenu makes the list the page's BindingContext, and
 * UpdateBadgeCount rebuilds it when a count changes. The selection handler sends Sign Out to a
 * confirmation sheet. Any other option goes to LoadDetailPage, but only when there is internet
 * access or the option is About. LoadDetailPage either brings an existing page of that type back
 * to the top of the stack or pushes a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Views.Vault;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using Application = Xamarin.Forms.Application;
using MasterDetailPage = Xamarin.Forms.MasterDetailPage;
using Page = Xamarin.Forms.Page;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SidebarPage : ContentPage
    {
        /// <summary>
        /// The stack that LoadDetailPage searches, trims and pushes onto.
        /// </summary>
        private readonly INavigation _navigation;
        private ObservableCollection<MenuOption> _menuOptions = new ObservableCollection<MenuOption>();

        public SidebarPage(INavigation navigation)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            _navigation = navigation;
            PopulateMenu();
        }

        public void PopulateMenu()
        {
            // Badge counts are read from AppSettings each time the menu is built. Sign Out has no
            // PageType because the selection handler handles it before any navigation.
            List<MenuOption> list =
                new List<MenuOption>
                {
                    new MenuOption {Name = "My Conversations", Icon = "\uE926", BadgeCount = AppSettings.ConversationBadgeCount, PageType = typeof(ConversationsPage)},
                    new MenuOption {Name = "Calendar", Icon = "\uE878", BadgeCount = AppSettings.CalendarBadgeCount, PageType = typeof(CalendarPage)},
                    new MenuOption {Name = "Attachments Library", Icon = "\uE226", PageType = typeof(AttachmentsLibraryPage)},
                    new MenuOption {Name = "Records", Icon = "\uE2C8", PageType = typeof(RecordsPage)},
                    new MenuOption {Name = "My Account", Icon = "\uE853", PageType = typeof(MyAccountPage)},
                    new MenuOption {Name = "My Journal", Icon = "\uE150", PageType = typeof(JournalPage)},
                    new MenuOption {Name = "Vault", Icon = "\uE1DB", CustomIcon = "v_menuvault.png", PageType = typeof(VaultNavigationPage)},
                    new MenuOption {Name = "Find a Lawyer", Icon = "\uE8B6", PageType = typeof(LawyerPage)},
                    new MenuOption {Name = "About", Icon = "\uE887", PageType = typeof(AboutPage)},
                    new MenuOption {Name = "Sign Out", Icon = "\uE897"}
                };

            // A new collection is made and the BindingContext is reset, so the bound list redraws
            // with the fresh counts.
            _menuOptions = new ObservableCollection<MenuOption>(list);
            BindingContext = _menuOptions;
        }

        public void UpdateBadgeCount(string optionName, int badgeCount)
        {
            // The passed count is only compared here; the rebuilt list reads its counts from
            // AppSettings again.
            if (_menuOptions.FirstOrDefault(t => t.Name.Equals(optionName)).BadgeCount != badgeCount)
            {
                PopulateMenu();
            }
        }
        async void SidebarMenuOptions_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again, and this return ignores
            // that second call.
            if (SidebarMenuOptions.SelectedItem == null) return;

            var selectedItem = SidebarMenuOptions.SelectedItem as MenuOption;

            if (selectedItem.Name == "Sign Out")
            {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                // Clearing the selection lets Sign Out be chosen again after the sheet is
                // cancelled.
                SidebarMenuOptions.SelectedItem = null;
                ShowSignOutConfirmation();
                return;
            }

            if (DependencyService.Get<IConnectivity>().HasInternetAccess() || selectedItem.Name == "About")
            {
                await LoadDetailPage(selectedItem.PageType);
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                    "Please connect to the internet and try again.", "OK");
            }
        }

        public async Task LoadDetailPage(Type pageType)
        {
            try
            {
                int popCount = 0;
                int selectedPageIndex = 0;
                if (pageType == typeof(RootPage))
                {
                    popCount = _navigation.NavigationStack.Count - 1;
                }
                else
                {
                    // Searches from the top down, so the highest page of the type is used.
                    // Example: with [Root, Calendar, A, B] and Calendar chosen, i is 1,
                    // selectedPageIndex is 2 and popCount is 2.
                    for (int i = _navigation.NavigationStack.Count - 1; i >= 0; i--)
                    {
                        if (_navigation.NavigationStack[i].GetType() == pageType)
                        {
                            selectedPageIndex = i + 1;
                            popCount = _navigation.NavigationStack.Count - (1 + i);
                            break;
                        }
                    }
                }

                if (popCount > 0)
                {
                    // Removes all but one of the pages above the target without animation, so only
                    // the final PopAsync is animated. In the example, A is removed, leaving [Root,
                    // Calendar, B], and the pop then leaves Calendar on top.
                    for (int i = 1; i < popCount; i++)
                    {
                        _navigation.RemovePage(_navigation.NavigationStack[selectedPageIndex]);
                    }

                    await _navigation.PopAsync();
                    return;
                }
                // Reached when no page of that type is in the stack, or when it is already on top.
                // Either way, a new instance is made through its parameterless constructor.
                var page = Activator.CreateInstance(pageType) as Page;
                await _navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                // Navigation and creation errors are reported here instead of escaping into the
                // async void selection handler.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ShowSignOutConfirmation()
        {
            var options = new ActionSheetConfig()
                .SetTitle("Are you sure you want to sign out?")
                .SetCancel("Cancel", null)
                .SetDestructive("Sign Out", () =>
            {
                // Only the destructive choice signs out; Cancel has no action.
                DoSignOut();
            });

            UserDialogs.Instance.ActionSheet(options);
        }

        private void DoSignOut()
        {
            AppCommonHelper.SignOut();
        }
    }
}
