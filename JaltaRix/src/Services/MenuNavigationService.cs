/*
 * Records the current navigation feature and the one shown before it. Menu, help, contact and
 * sign-out entries never replace either value.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Services.Interfaces;

namespace JaltaRix.Services
{
    public class MenuNavigationService : IMenuNavigationService
    {

        public MenuNavigationService()
        {
        }

        public NavigationMenuFeatureEnum CurrentFeature { get; set; }

        public NavigationMenuFeatureEnum PreviousFeature { get; set; }

        public void SetCurrentFeature(NavigationMenuFeatureEnum currentFeature)
        {
            // These four entries return early and leave both properties unchanged.
            if (currentFeature == NavigationMenuFeatureEnum.NavigationMenu
                || currentFeature == NavigationMenuFeatureEnum.HelpCenter
                || currentFeature == NavigationMenuFeatureEnum.ContactUs
                || currentFeature == NavigationMenuFeatureEnum.SignOut)
                return;

            // The old current value is copied into PreviousFeature before being overwritten. For
            // example, with current Messaging, setting X gives previous Messaging and current X.
            if (PreviousFeature != CurrentFeature)
            {
                PreviousFeature = CurrentFeature;
            }

            CurrentFeature = currentFeature;
        }

        public void Reset()
        {
            // Reset sets both properties to Messaging, so afterwards they are equal.
            CurrentFeature = NavigationMenuFeatureEnum.Messaging;
            PreviousFeature = NavigationMenuFeatureEnum.Messaging;
        }
    }
}
