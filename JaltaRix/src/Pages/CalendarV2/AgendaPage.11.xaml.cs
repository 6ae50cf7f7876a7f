/*
 * Builds the agenda page with a view model bound to its navigation; each time the page appears it
 * awaits RefreshIfDirty, then scrolls the day list to the first upcoming event once.
 */
using System;
using JaltaRix.ViewModels.Calendar;
using JaltaRix.Models.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage
    {
        /// <summary>
        /// Set after the first scroll, so later appearances leave the list position alone.
        /// </summary>
        private bool _isScrolled;
        
        public AgendaPage()
        {
            InitializeComponent();
            BindingContext = new AgendaPageViewModel(Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var vm = BindingContext as AgendaPageViewModel;

            if (vm == null)
            {
                return;
            }
            
            await vm.RefreshIfDirty();
            
            // The count check guards the index below; an empty upcoming day skips scrolling and
            // leaves the flag false, so the next appearance tries again.
            if (vm.HasUpcomingEvents && !_isScrolled && vm.UpcomingDay.EventsCollection.Count > 0)
            {
                AgendaDaysList.ScrollTo(vm.UpcomingDay.EventsCollection[0], vm.UpcomingDay, ScrollToPosition.Start, false);
                _isScrolled = true;
            }
        }
    }
}
