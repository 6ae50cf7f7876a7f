using System.Collections.ObjectModel;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Navigation.UserOnboarding
{
    /// <summary>
    /// The onboarding carousel: its cards, and the 1-based number of the card last left (null
    /// until a card has disappeared), which tells the swipe direction.
    /// </summary>
    public class UserOnboardingPageViewModel : BaseViewModel
    {
        private ObservableCollection<UserOnboardingPageCarouselViewModel> _carouselItemSource;
        public ObservableCollection<UserOnboardingPageCarouselViewModel> CarouselItemSource
        {
            get => _carouselItemSource;
            set => SetProperty(ref _carouselItemSource, value);
        }

        private int? _previousPage;
        public int? PreviousPage
        {
            get => _previousPage;
            set => SetProperty(ref _previousPage, value);
        }
    }
}
