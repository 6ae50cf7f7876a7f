/*
 * Page view model base that adds a notifying ShowWelcomePage flag; the bool constructor sets the
 * field directly, so no PropertyChanged is raised at construction.
 */
namespace JaltaRix.Rebrand.ViewModels
{
    public class BasePageViewModel : BaseViewModel
    {
        private bool _showWelcomePage;

        public bool ShowWelcomePage
        {
            get => _showWelcomePage;
            set => SetProperty(ref _showWelcomePage, value);
        }

        public BasePageViewModel() { }

        public BasePageViewModel(bool showWelcomePageAppSetting)
        {
            _showWelcomePage = showWelcomePageAppSetting;
        }
    }
}
