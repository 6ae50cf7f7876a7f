using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Navigation.UserOnboarding
{
    /// <summary>
    /// One onboarding card: its step (1 to 3) picks the template; the first card's video shows
    /// while ShowVideoBackground is set.
    /// </summary>
    public class UserOnboardingPageCarouselViewModel : BaseViewModel
    {
        private int _step;
        public int Step
        {
            get => _step;
            set => SetProperty(ref _step, value);
        }

        private bool _showVideoBackground;
        public bool ShowVideoBackground
        {
            get => _showVideoBackground;
            set => SetProperty(ref _showVideoBackground, value);
        }
    }
}
