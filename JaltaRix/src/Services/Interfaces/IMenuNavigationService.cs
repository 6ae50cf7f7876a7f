/*
 * Holds the current and previous NavigationMenuFeatureEnum, settable directly or through
 * SetCurrentFeature, with a Reset.
 */
using JaltaRix.Rebrand.Enums;

namespace JaltaRix.Services.Interfaces
{
    public interface IMenuNavigationService
    {
        NavigationMenuFeatureEnum PreviousFeature { get; set; }

        NavigationMenuFeatureEnum CurrentFeature { get; set; }

        void SetCurrentFeature(NavigationMenuFeatureEnum currentFeature);

        void Reset();
    }
}
