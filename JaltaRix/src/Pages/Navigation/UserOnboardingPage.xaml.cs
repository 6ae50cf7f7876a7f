/*
 * Builds a three-slide onboarding carousel in code, fills it from the view model and reports
 * tracking events through the tracking service as the user swipes, skips or picks a plan. The
 * appearing and disappearing handlers share state through ViewModel.PreviousPage. A slide that
 * leaves records its 1-based number, and the slide that appears next reads it to choose which
 * swipe event to send. Skipping marks onboarding complete and moves to login. Creating an account
 * or choosing a plan pushes the email verification page.
 */
#region

using System;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Login;
using JaltaRix.ViewModels.Navigation.UserOnboarding;
using JaltaRix.TPControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PanCardView;
using PanCardView.EventArgs;
using System.Collections.ObjectModel;
using JaltaRix.ViewModels.Navigation.UserOnboarding;

#endregion

namespace JaltaRix.Pages.Navigation
{
    /// <summary>
    ///     Represents the user onboarding page
    /// </summary>
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class UserOnboardingPage : ViewModelContentPage<UserOnboardingPageViewModel>
    {
        #region Variables

        /// <summary>
        /// Resolved once in the constructor; every tracking call on this page goes through it.
        /// </summary>
        private readonly IAdjustService _adjustService;

        /// <summary>
        /// Created in InitializeComponent rather than in markup; InitUI and both carousel event
        /// handlers rely on it being set.
        /// </summary>
        private PanCardView.CarouselView UserOnboardingCarouselView;

        #endregion

        #region Construction

        /// <summary>
        /// The service is resolved first, and InitializeComponent must run before InitUI because it
        /// creates the carousel that InitUI gives its items to.
        /// </summary>
        public UserOnboardingPage() : base(false, false, true)
        {
            _adjustService = DependencyService.Get<IAdjustService>();
            InitializeComponent();
            InitUI();
        }
        #endregion

        #region Layout

        /// <summary>
        /// Each step loader gets the page as root, and its parentValues array, holding its own
        /// template and the page, is set only after the template that wraps the loader's method
        /// exists. The three templates are registered as resources and combined in a selector,
        /// which becomes the carousel's item template.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var stepOneLoader = new OnboardingSlideLoader { root = this };
            var stepOneTemplate = new DataTemplate(stepOneLoader.LoadDataTemplate);
            stepOneLoader.parentValues = new object[] { stepOneTemplate, this };
            Resources.Add("StepOneTemplate", stepOneTemplate);

            var stepTwoLoader = new MatchingStepLoader { root = this };
            var stepTwoTemplate = new DataTemplate(stepTwoLoader.LoadDataTemplate);
            stepTwoLoader.parentValues = new object[] { stepTwoTemplate, this };
            Resources.Add("StepTwoTemplate", stepTwoTemplate);

            var stepThreeLoader = new PlanSelectionStepLoader { root = this };
            var stepThreeTemplate = new DataTemplate(stepThreeLoader.LoadDataTemplate);
            stepThreeLoader.parentValues = new object[] { stepThreeTemplate, this };
            Resources.Add("StepThreeTemplate", stepThreeTemplate);

            var templateSelector = new UserOnboardingCarouselTemplateSelector
            {
                StepOne = stepOneTemplate,
                StepTwo = stepTwoTemplate,
                StepThree = stepThreeTemplate
            };
            Resources.Add("UserOnboardingCarouselTemplateSelector", templateSelector);

            UserOnboardingCarouselView = new PanCardView.CarouselView
            {
                BackgroundColor = Color.Transparent,
                IsCyclical = false,
                ItemTemplate = templateSelector
            };
            AbsoluteLayout.SetLayoutBounds(UserOnboardingCarouselView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(UserOnboardingCarouselView, AbsoluteLayoutFlags.All);
            UserOnboardingCarouselView.ItemDisappearing += UserOnboardingCarouselView_ItemDisappearing;
            UserOnboardingCarouselView.ItemAppearing += UserOnboardingCarouselView_ItemAppearing;

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black
            };
            rootLayout.Children.Add(UserOnboardingCarouselView);

            Content = rootLayout;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order of the collection fixes the carousel index: index 0 is Step 1, the only slide
        /// that starts with its video background on.
        /// </summary>
        protected override void InitViewModel()
        {
            ViewModel = new UserOnboardingPageViewModel();
            ViewModel.CarouselItemSource = new ObservableCollection<UserOnboardingPageCarouselViewModel>();
            ViewModel.CarouselItemSource.Add(new UserOnboardingPageCarouselViewModel { Step = 1, ShowVideoBackground = true});
            ViewModel.CarouselItemSource.Add(new UserOnboardingPageCarouselViewModel { Step = 2});
            ViewModel.CarouselItemSource.Add(new UserOnboardingPageCarouselViewModel { Step = 3});;
        }

        /// <summary>
        /// Reads ViewModel.CarouselItemSource, so the view model and its list must already exist
        /// when this runs.
        /// </summary>
        protected override void InitUI()
        {
            UserOnboardingCarouselView.ItemsSource = ViewModel.CarouselItemSource;
        }

        /// <summary>
        /// page is the 1-based number of the slide now showing. While PreviousPage is null no slide
        /// has left yet, and only reaching slide 2 sends an event. Otherwise slide 2 sends one of
        /// two events depending on where the user came from; for example, swiping back from 3 to 2
        /// leaves PreviousPage at 3 and sends the second one.
        /// </summary>
        private void OnSwipe(int page)
        {
            if(ViewModel.PreviousPage != null)
            {
                switch (page)
                {
                    case 1:
                        _adjustService.TrackEvent("l9f28b");
                        break;
                    case 2:
                        if (ViewModel.PreviousPage == 1)
                        {
                            _adjustService.TrackEvent("ub64aw");
                        }
                        else if (ViewModel.PreviousPage == 3)
                        {
                            _adjustService.TrackEvent("ho5kq7");
                        }
                        break;
                    case 3:
                        _adjustService.TrackEvent("w55yii");
                        break;
                }
            }
            else
            {
                if(page == 2)
                {
                    _adjustService.TrackEvent("ub64aw");
                }
            }
        }

        /// <summary>
        /// Sends the skip event for slide 1 to 3, then sets AppSettings.OnboardingComplete before
        /// changing the main page to login. Any other number throws before the flag is set.
        /// </summary>
        private async Task SkipOnboarding(int pageNumber)
        {
            switch (pageNumber)
            {
                case 1:
                    _adjustService.TrackEvent("qv2air");
                    break;
                case 2:
                    _adjustService.TrackEvent("gvl1e4");
                    break;
                case 3:
                    _adjustService.TrackEvent("ac1187");
                    break;
                default:
                    throw new Exception();
            }

            AppSettings.OnboardingComplete = true;
            _mainNavigationService.MainPage_SetLoginPage();
        }
        /// <summary>
        /// Follows the same slide-numbered pattern as SkipOnboarding but leaves onboarding
        /// incomplete and pushes the verification page; any other number throws before navigating.
        /// </summary>
        private async Task CreateAccount_Async(int pageNumber)
        {
            switch (pageNumber)
            {
                case 1:
                    _adjustService.TrackEvent("15h4pt");
                    break;
                case 2:
                    _adjustService.TrackEvent("8ub0li");
                    break;
                case 3:
                    _adjustService.TrackEvent("9p3tu0");
                    break;
                default:
                    throw new Exception();
            }

            await PushNavigationPage(new VerifyEmailPage(), false, false);
        }
        /// <summary>
        /// This handler and the five after it only pass a fixed slide number to the shared skip or
        /// create-account method.
        /// </summary>
        private async void SkipOnboardingPage1_Tapped(object sender, EventArgs e)
        {
            await SkipOnboarding(1);
        }
        private async void SkipOnboardingPage2_Tapped(object sender, EventArgs e)
        {
            await SkipOnboarding(2);
        }
        private async void SkipOnboardingPage3_Tapped(object sender, EventArgs e)
        {
            await SkipOnboarding(3);
        }
        private async void CreateAccountButtonPage1_Clicked(object sender, EventArgs e)
        {
            await CreateAccount_Async(1);
        }
        private async void CreateAccountButtonPage2_Clicked(object sender, EventArgs e)
        {
            await CreateAccount_Async(2);
        }
        private async void CreateAccountButtonPage3_Clicked(object sender, EventArgs e)
        {
            await CreateAccount_Async(3);
        }
        /// <summary>
        /// The plan buttons send their own event and go straight to email verification, without a
        /// slide-numbered switch.
        /// </summary>
        private async void StandardPlan_Clicked(object sender, EventArgs e)
        {
            _adjustService.TrackEvent("lr8p4r");
            await PushNavigationPage(new VerifyEmailPage(), false, false);
        }
        private async void PremiumPlan_Clicked(object sender, EventArgs e)
        {
            _adjustService.TrackEvent("dbdutj");
            await PushNavigationPage(new VerifyEmailPage(), false, false);
        }
        #endregion
        

        #region Events Handler
        /// <summary>
        /// args.Index is 0-based while PreviousPage is stored 1-based. Leaving slide 0 turns its
        /// video background off, posted to the main thread.
        /// </summary>
        private void UserOnboardingCarouselView_ItemDisappearing(CardsView view, ItemDisappearingEventArgs args)
        {
            
            switch (args.Index)
            {
                case 0:
                    Device.BeginInvokeOnMainThread(() => ViewModel.CarouselItemSource[0].ShowVideoBackground = false);
                    ViewModel.PreviousPage = 1;
                    break;
                case 1:
                    ViewModel.PreviousPage = 2;
                    break;
                case 2:
                    ViewModel.PreviousPage = 3;
                    break;
            }
        }

        /// <summary>
        /// Mirrors the disappearing handler: returning to slide 0 turns the video back on, and each
        /// index becomes its 1-based number for OnSwipe, which reads the PreviousPage set when the
        /// last slide left.
        /// </summary>
        private void UserOnboardingCarouselView_ItemAppearing(CardsView view, ItemAppearingEventArgs args)
        {
            switch (args.Index)
            {
                case 0:
                    Device.BeginInvokeOnMainThread(() => ViewModel.CarouselItemSource[0].ShowVideoBackground = true);
                    OnSwipe(1);
                    break;
                case 1:
                    OnSwipe(2);
                    break;
                case 2:
                    OnSwipe(3);
                    break;
            }
        }
        #endregion

        private sealed partial class OnboardingSlideLoader
        {
            /// <summary>
            /// Set in InitializeComponent to the loader's own template and the page.
            /// </summary>
            internal object[] parentValues;
            internal UserOnboardingPage root;
        }
    }
}
