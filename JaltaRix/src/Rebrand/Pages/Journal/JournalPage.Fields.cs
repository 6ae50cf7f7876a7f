/*
 * Holds references to the Journal page's parts: layout, header and footer, the search bar, the
 * no-results label and its keyword span, the refreshable entry list and its count, and the empty,
 * welcome, offline, error and loading views. Each field stays null until the page's build step
 * assigns it, so code that reads these fields must run after that step.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Journal
{
    /// <summary>
    /// The named elements that InitializeComponent builds in code.
    /// </summary>
    public partial class JournalPage
    {
        private Xaml.PageStackLayout PageLayout;
        private Xaml.Components.NavigationHeader PageHeader;
        private Xaml.BodyAbsoluteLayout PageBody;
        private Xaml.BaseStackLayout FeatureView;
        private Xaml.Components.NavigationFooter PageFooter;
        /// <summary>
        /// Fully qualified so that the project's SearchBar component is meant and not
        /// Xamarin.Forms.SearchBar, since both namespaces are imported.
        /// </summary>
        private Xaml.Components.SearchBar JournalHistorySearchBar;
        private Xaml.CenteredLabel NoResultsLabel;
        /// <summary>
        /// This is a Span, not a view: it is one run of formatted text and only appears inside a
        /// label's FormattedText.
        /// </summary>
        private Span SearchKeywordLabel;
        private Xamarin.Forms.RefreshView JournalListViewRefresher;
        private Xamarin.Forms.CollectionView JournalListCollectionView;
        private Xaml.BCLabel EntriesCountLabel;
        private Xaml.BaseStackLayout NoEntriesView;
        private Xaml.Components.FeatureWelcomeView WelcomeView;
        private Xaml.Components.DisconnectedView DisconnectedView;
        private Xaml.Components.ErrorView ErrorView;
        private Xaml.Components.LoadingView LoadingView;
    }
}
