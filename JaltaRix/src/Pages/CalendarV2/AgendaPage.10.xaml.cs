/*
 * Displays the bound agenda. On each binding change it shows the empty-state label when the agenda
 * has no entries, drops stack children whose (parent, date) tag is no longer in the agenda, and
 * gives the agenda a watcher callback that sets the last index to the final entry. It also
 * subscribes to the calendar minimum date and, on the main thread, points the last index at the
 * child whose parent date is nearest today.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using JaltaRix.ViewModels.Calendar;
using JaltaRix.ViewModels.Calendar.Component;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;


namespace JaltaRix.Pages.CalendarV2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            try
            {
                var categoryTags = this.ViewModel.Agenda.Select(x => (x.Parent, x.SelectedDate)).ToArray();
                NoEventLbl.IsVisible = 0 == categoryTags.Length;

                HashedAgendaStack.ForEach(x =>
                {
                    // Each child's binding context must be this exact tuple type; Contains then
                    // matches on both parent and date by value equality.
                    var tag = ((AgendaStackViewModel Parent, DateTime selectedDate))x.BindingContext;
                    if (!categoryTags.Contains(tag))
                        HashedAgendaStack.Remove(x);
                });

                var parentValues = categoryTags.Select(x => (object)x.Parent).ToArray();
                ViewModel.Agenda.AddRemoveWatcher(Container, () =>
                {
                    // An empty agenda gives index 0; otherwise it is the last position, so five
                    // entries give 4.
                    var indx = 0 == this.ViewModel.Agenda.Count ? 0 : this.ViewModel.Agenda.Count() - 1;
                    HashedAgendaLastIndex = indx;
                }, parentValues);
                var date_fm = DateTime.UtcNow.ToLocalTime();
                var applyAutoScroll = date_fm.Month == DateTime.Now.Month && date_fm.Year == DateTime.Now.Year;
                ViewModel.CalendarMinDate.ToObservable().Subscribe(x =>
                {
                    if (!applyAutoScroll)
                        return;

                    Device.InvokeOnMainThreadAsync(() => 
                    {
                        DateTime localToday = DateTime.UtcNow.ToLocalTime();
                        // Sorts by distance in seconds from today's date; with parents dated two
                        // days ago and tomorrow, tomorrow wins (86400 versus 172800). The first
                        // child wins a tie.
                        var closest = HashedAgendaStack
                            .OrderBy(y => Math.Abs((((AgendaStackViewModel Parent, DateTime selectedDate))y.BindingContext).Parent.SelectedDate.Date.Subtract(localToday.Date).TotalSeconds)).FirstOrDefault();

                        if (closest != null)
                        {
                            var pos = HashedAgendaStack.IndexOf(closest);
                            if (pos != -1)
                                HashedAgendaLastIndex = pos;
                        }
                        
                    });
                });


            }
            catch (Exception)
            {
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Gives the watcher an empty callback and null values when the page hides, in place of
            // the one set at binding.
            this.ViewModel.Agenda.AddRemoveWatcher(Container, () => { }, null);
        }

        public AgendaPage()
        {
            InitializeComponent();
        }
    }
}
