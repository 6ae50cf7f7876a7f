/*
 * Hosts a master-detail shell that shows placeholder pages until its first appearance, then builds
 * a sidebar and a conversations page on the main thread. The sidebar's navigation service calls
 * SetDetailToPage to wrap a page as the new detail and close the menu. Opening the menu refreshes
 * the sidebar's badge counts.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        /// <summary>
        /// Stays null until InitializeMasterDetail runs, so later OnAppearing calls do not rebuild
        /// the pages.
        /// </summary>
        private Page _currentPage;

        public RootPage()
        {
            InitializeComponent();

            Master = new ContentPage()
            {
                Title = " "
            };
            Detail = NavigationPageHelper.Create(new ContentPage());
            IsPresentedChanged += RootPage_IsPresentedChanged;
        }

        private void RootPage_IsPresentedChanged(object sender, EventArgs e)
        {
            // Before initialization the master is a plain ContentPage, so opening the menu then
            // updates no badges.
            if (Master is SidebarPage sidebar && IsPresented)
            {
                sidebar.UpdateBadgeCount("My Conversations", AppSettings.ConversationBadgeCount);
                sidebar.UpdateBadgeCount("Calendar", AppSettings.CalendarBadgeCount);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_currentPage == null)
            {
                await NavigationService.BeginInvokeOnMainThreadAsync(InitializeMasterDetail);
            }
        }

        private void InitializeMasterDetail()
        {
            _currentPage = new ConversationsPage();
            Master = new SidebarPage(new NavigationService(Navigation, SetDetailToPage));
            Detail = NavigationPageHelper.Create(_currentPage);
        }

        private void SetDetailToPage(Page page, bool animated)
        {
            _currentPage = page;
            Detail = NavigationPageHelper.Create(page);
            IsPresented = false;
        }
    }
}
