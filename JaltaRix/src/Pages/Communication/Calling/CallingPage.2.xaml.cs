/*
 * Handles taps on the calling page's bottom navigation bar by sending the app to the chats or
 * settings route through App.GoToAsync without animation; the calling tap has no action.
 */
using System;
using JaltaRix.Communication;
using JaltaRix.Communication.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels.VideoCalling;

namespace JaltaRix.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingPage
    {
        #region EventHandlers

        private void BottomNavigationBar_MessagesTapped(object sender, EventArgs e)
        {
            // The route goes by name ("chats" here, "settings" below), and animate: false asks for
            // the switch without a transition.
            App.GoToAsync("chats", animate: false);
        }

        private void BottomNavigationBar_SettingsTapped(object sender, EventArgs e)
        {
            App.GoToAsync("settings", animate: false);
        }

        private void BottomNavigationBar_CallingTapped(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
