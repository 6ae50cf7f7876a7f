/*
 * Maps an onboarding carousel item's step number 1, 2 or 3 to its matching template and returns
 * null for any other step.
 */
using JaltaRix.ViewModels.Navigation.UserOnboarding;
using Xamarin.Forms;

namespace JaltaRix {
    public class UserOnboardingCarouselTemplateSelector : DataTemplateSelector {
        public DataTemplate StepOne { get; set; }
        public DataTemplate StepTwo { get; set; }
        public DataTemplate StepThree { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // A direct cast, so an item of another type throws instead of returning null.
            var viewModel = (UserOnboardingPageCarouselViewModel) item;
            switch (viewModel.Step) {
                case 1:
                    return StepOne;
                case 2:
                    return StepTwo;
                case 3:
                    return StepThree;
                default:
                    // Steps outside 1 to 3, such as 0 or 4, get no template.
                    return null;
            }
        }
        
    }
}
