/*
 * Initializes the agenda view model when it is created, then reloads the agenda every time the
 * page appears.
 */
using System.Threading.Tasks;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
	{
		protected override async Task OnCreateViewModel()
		{
			await ViewModel.Initialize();
			// This is awaited after Initialize, so registration starts only once initialization
			// finishes.
			await RegisterExponeaEvents();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			await ViewModel.RefreshAgenda();
		}
	}
}
