/*
 * Builds the iOS call details page from its XAML markup at runtime and links each named element to
 * the field that the rest of this partial class uses. The page is a BaseSubPage with
 * PhoneCallDetailsPageViewModel as its view model type. The markup must be loaded first, because
 * it registers the element names, and only then can each element be looked up by its x:Name and
 * assigned to its field. The lookups do not depend on each other, so their order matters only in
 * that all of them come after the load.
 */
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class IOSCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// Run this before any code reads the named elements, because these assignments are what
        /// give those fields their values.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // This parses the markup into this page's visual tree and registers its names. Every
            // FindByName below relies on it, and lookups made before it would find nothing.
            Extensions.LoadFromXaml(this, typeof(IOSCallDetailsPage));
            TranscriptSegmentTemplateSelector = this .FindByName<global::JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector>("TranscriptSegmentTemplateSelector");
            PageHeader = this .FindByName<global::JaltaRix.Rebrand.Xaml.Components.NavigationHeader>("PageHeader");
            PageBody = this .FindByName<global::Xamarin.Forms.AbsoluteLayout>("PageBody");
            // FindByName casts whatever it finds to the requested type. A missing name yields
            // null, but an element of a different type throws an InvalidCastException.
            BackgroundPlayer = this .FindByName<global::JaltaRix.XamarinCore.Controls.Custom.CustomMediaElement>("BackgroundPlayer");
            FeatureView = this .FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("FeatureView");
            CallDetailTitle = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.TPPageTitle>("CallDetailTitle");
            CallFailedText = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("CallFailedText");
            MessageThreadView = this .FindByName<global::Xamarin.Forms.StackLayout>("MessageThreadView");
            CallDetailMessageThreadSubject = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("CallDetailMessageThreadSubject");
            CallDetailDateTime = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("CallDetailDateTime");
            UpgradeView = this .FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("UpgradeView");
            CallDetailDuration = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("CallDetailDuration");
            UpgradeText = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("UpgradeText");
            btnUpgradePlan = this .FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>("btnUpgradePlan");
            TranscriptView = this .FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("TranscriptView");
            CallDetailTranscriptDuration = this .FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText>("CallDetailTranscriptDuration");
            TranscriptSearchBar = this .FindByName<global::JaltaRix.Rebrand.Xaml.Components.SearchBar>("TranscriptSearchBar");
            // Each lookup uses a global:: qualified type, so the name resolves to the same type
            // whatever usings or local names are in scope.
            TranscriptCollectionView = this .FindByName<global::Xamarin.Forms.CollectionView>("TranscriptCollectionView");
            ProcessingLayout = this .FindByName<global::Xamarin.Forms.StackLayout>("ProcessingLayout");
            ProcessingLabel = this .FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>("ProcessingLabel");
            ProcessingErrorLayout = this .FindByName<global::Xamarin.Forms.StackLayout>("ProcessingErrorLayout");
            ProcessingErrorLabel = this .FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>("ProcessingErrorLabel");
            ActionButtonArea = this .FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("ActionButtonArea");
            btnPlay = this .FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>("btnPlay");
            ErrorView = this .FindByName<global::JaltaRix.Rebrand.Xaml.Components.ErrorView>("ErrorView");
            LoadingView = this .FindByName<global::JaltaRix.Rebrand.Xaml.Components.LoadingView>("LoadingView");
            DisconnectedView = this .FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("DisconnectedView");
            // The footer is looked up last. Adding a new named element to the markup also needs a
            // matching lookup here, or its field is never set.
            PageFooter = this .FindByName<global::JaltaRix.Rebrand.Xaml.Components.NavigationFooter>("PageFooter");
        }
    }
}
