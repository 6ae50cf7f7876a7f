/*
 * Builds the Info Library page's visual tree at runtime by parsing its XAML markup and assigning
 * each named element to the matching field of this partial class. It also holds one shared tab
 * entry that stands for all cards, with item ID 0 and a localized name. The markup must be loaded
 * before any lookup runs, because FindByName searches the name scope that loading creates. Code
 * that touches these fields must run only after __InitComponentRuntime returns.
 */
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// Static, so every page instance shares this one tab object. Its name is read from the
        /// resources once, when the class is first used, so a later change of culture does not
        /// update it.
        /// </summary>
        private static InfoLibraryTab AllCardsTab = new InfoLibraryTab
        {
            ItemID = 0,
            Name = AppResources.InfoLibraryAllCardsTab
        };

        /// <summary>
        /// Must run before any member reads the fields assigned below, or those members see null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Parses the markup declared for InfoLibraryPage and attaches the resulting elements
            // to this instance, registering their x:Name values in the page's name scope.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(InfoLibraryPage));
            // Each string must match an x:Name in the markup exactly, and each type argument must
            // match that element's declared type. The lookups are independent of one another, so
            // their order here does not matter.
            PageHeader = this.FindByName<global::JaltaRix.Rebrand.Xaml.Components.NavigationHeader>("PageHeader");
            PageBody = this.FindByName<global::Xamarin.Forms.AbsoluteLayout>("PageBody");
            FeatureView = this.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("FeatureView");
            TabDropDownLayout = this.FindByName<global::Xamarin.Forms.StackLayout>("TabDropDownLayout");
            InfoLibraryTabDropdown = this.FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Pickers.GrayDropDown>("InfoLibraryTabDropdown");
            btnEllipsis = this.FindByName<global::JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIconButton>("btnEllipsis");
            InfoLibraryTabLabel = this.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>("InfoLibraryTabLabel");
            EmptyView = this.FindByName<global::JaltaRix.Rebrand.Xaml.PageStackLayout>("EmptyView");
            EmptyViewLabel = this.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabelBold>("EmptyViewLabel");
            InfoLibraryView = this.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("InfoLibraryView");
            actionBar = this.FindByName<global::JaltaRix.Rebrand.Xaml.Components.ActionBar>("actionBar");
            FilterAndSortLayout = this.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("FilterAndSortLayout");
            FilterLayout = this.FindByName<global::Xamarin.Forms.StackLayout>("FilterLayout");
            // Named spans inside formatted text are registered in the same scope as views, so they
            // are found the same way.
            AppliedFilterLabel = this.FindByName<global::Xamarin.Forms.Span>("AppliedFilterLabel");
            SortingLayout = this.FindByName<global::Xamarin.Forms.StackLayout>("SortingLayout");
            AppliedSortLabel = this.FindByName<global::Xamarin.Forms.Span>("AppliedSortLabel");
            EmptySearchView = this.FindByName<global::JaltaRix.Rebrand.Xaml.PageStackLayout>("EmptySearchView");
            EmptySearchLabel = this.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>("EmptySearchLabel");
            SearchKeywordLabel = this.FindByName<global::Xamarin.Forms.Span>("SearchKeywordLabel");
            SearchTabPrefix = this.FindByName<global::Xamarin.Forms.Span>("SearchTabPrefix");
            SearchTab = this.FindByName<global::Xamarin.Forms.Span>("SearchTab");
            EmptyFilterResultLabel = this.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>("EmptyFilterResultLabel");
            InfoLibraryLoadingView = this.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("InfoLibraryLoadingView");
            ViewRefresher = this.FindByName<global::Xamarin.Forms.RefreshView>("ViewRefresher");
            InfoLibraryCardCollection = this.FindByName<global::Xamarin.Forms.CollectionView>("InfoLibraryCardCollection");
            ActionButtonArea = this.FindByName<global::Xamarin.Forms.StackLayout>("ActionButtonArea");
            btnAddNewTab = this.FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>("btnAddNewTab");
            btnAddNewCard = this.FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>("btnAddNewCard");
            WelcomeView = this.FindByName<global::JaltaRix.Rebrand.Xaml.Components.FeatureWelcomeView>("WelcomeView");
            ErrorView = this.FindByName<global::JaltaRix.Rebrand.Xaml.Components.ErrorView>("ErrorView");
            LoadingView = this.FindByName<global::JaltaRix.Rebrand.Xaml.Components.LoadingView>("LoadingView");
            DisconnectedView = this.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>("DisconnectedView");
        }
    }
}
