/*
 * Shows a menu page whose three buttons each open a different record page. Each handler resolves
 * the platform's IConnectivity service through DependencyService at click time and checks for
 * internet access. With access, it pushes a new page onto the navigation stack; otherwise it shows
 * a "No Internet Connection" alert and stays on this page.
 */
using System;
using System.Runtime.CompilerServices;
using JaltaRix.Interfaces;
using JaltaRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordsPage : ContentPage
    {
        public RecordsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handlers must return void, so exceptions from the awaited calls are not returned
        /// to any caller.
        /// </summary>
        async void ConversationsButton_OnClicked(object sender, EventArgs e)
        {
            if ((DependencyService.Get<IConnectivity>().HasInternetAccess()) == true)
            {
                // A fresh page is built on every click.
                await Navigation.PushAsync(new ConversationRecordPage());
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }

        async void CalendarButton_OnClicked(object sender, EventArgs e)
        {
            if ((DependencyService.Get<IConnectivity>().HasInternetAccess()) == true)
            {
                // Same check-then-navigate flow as the conversations button.
                await Navigation.PushAsync(new CalendarRecordPage());
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }

        async void JournalButton_OnClicked(object sender, EventArgs e)
        {
            if ((DependencyService.Get<IConnectivity>().HasInternetAccess()) == true)
            {
                // Same check-then-navigate flow as the conversations button.
                await Navigation.PushAsync(new JournalRecordPage());
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }
    }
}
