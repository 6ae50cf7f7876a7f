/*
 * Loads the voicemail history page's layout from its XAML at runtime, then binds each named
 * element in that layout to the same-named field of this partial page class. The load has to run
 * first so the name lookups that follow can find the elements.
 */
namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    using JaltaRix.Rebrand.ViewModels;
    using JaltaRix.Rebrand.Xaml.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlFilePath("Rebrand\\Pages\\Communication\\Calling\\VoicemailHistoryPage.xaml")]
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// Does one XAML load and then one lookup per named element, so that on return each field
        /// below refers to the element declared under that name.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Builds the visual tree from the XAML tied to this type and registers its x:Name
            // entries; without this step the lookups below have nothing to search.
            this.LoadFromXaml(typeof(VoicemailHistoryPage));
            // Each string must match an x:Name in the XAML, and the generic type must fit that
            // element.
            PageHeader = this.FindByName<JaltaRix.Rebrand.Xaml.Components.NavigationHeader>("PageHeader");
            PageBody = this.FindByName<Xamarin.Forms.AbsoluteLayout>("PageBody");
            FeatureView = this.FindByName<JaltaRix.Rebrand.Xaml.BaseStackLayout>("FeatureView");
            NoVoicemailsView = this.FindByName<JaltaRix.Rebrand.Xaml.BaseStackLayout>("NoVoicemailsView");
            lblNoVoicemailsPermissionsNotification = this.FindByName<JaltaRix.Rebrand.Xaml.Components.WarningFrame>("lblNoVoicemailsPermissionsNotification");
            VoicemailsView = this.FindByName<JaltaRix.Rebrand.Xaml.BaseStackLayout>("VoicemailsView");
            VoicemailSearchbar = this.FindByName<JaltaRix.Rebrand.Xaml.Components.SearchBar>("VoicemailSearchbar");
            lblPermissionsNotification = this.FindByName<JaltaRix.Rebrand.Xaml.Components.WarningFrame>("lblPermissionsNotification");
            EmptySearchResultsView = this.FindByName<JaltaRix.Rebrand.Xaml.BaseStackLayout>("EmptySearchResultsView");
            // A Span is a run of text inside a formatted label, so the search term can be styled
            // apart from the message around it.
            lblSearchTerm = this.FindByName<Xamarin.Forms.Span>("lblSearchTerm");
            VoicemailCollectionViewRefresher = this.FindByName<Xamarin.Forms.RefreshView>("VoicemailCollectionViewRefresher");
            VoicemailCollectionView = this.FindByName<Xamarin.Forms.CollectionView>("VoicemailCollectionView");
            btnPhoneCall = this.FindByName<JaltaRix.Rebrand.Xaml.PrimaryButton>("btnPhoneCall");
            btnVideoCall = this.FindByName<JaltaRix.Rebrand.Xaml.PrimaryButton>("btnVideoCall");
            ErrorView = this.FindByName<JaltaRix.Rebrand.Xaml.Components.ErrorView>("ErrorView");
            LoadingView = this.FindByName<JaltaRix.Rebrand.Xaml.Components.LoadingView>("LoadingView");
            DisconnectedView = this.FindByName<JaltaRix.Rebrand.Xaml.BaseStackLayout>("DisconnectedView");
            PageFooter = this.FindByName<JaltaRix.Rebrand.Xaml.Components.NavigationFooter>("PageFooter");
        }
    }
}
