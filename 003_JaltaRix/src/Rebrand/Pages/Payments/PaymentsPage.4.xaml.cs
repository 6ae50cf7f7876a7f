using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JaltaRix.Core;
using JaltaRix.Rebrand.Pages.Home;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Extensions;
using JaltaRix.Rebrand.ViewModels.Extensions;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.ViewModels.Menu;
using JaltaRix.Rebrand.ViewModels.ViewModelBase;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentsPage : BasePage<PaymentsPageViewModel>
    {
        private void __InitComponentRuntime()
        {
            // Parse and apply the page's XAML first; the named elements below exist in the name
            // scope only after this call, so the lookups must stay after it.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<PaymentsPage>(this, typeof(PaymentsPage));
            // Each lookup casts to the declared element type; a name missing from the XAML leaves
            // the field null, while an element of a different type throws InvalidCastException
            // here.
            PageLayout = ((global::JaltaRix.Rebrand.Xaml.PageStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PageLayout"));
            PageHeader = ((global::JaltaRix.Rebrand.Xaml.Components.NavigationHeader)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PageHeader"));
            PageBody = ((global::JaltaRix.Rebrand.Xaml.BodyAbsoluteLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PageBody"));
            FeatureView = ((global::JaltaRix.Rebrand.Xaml.BaseStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "FeatureView"));
            MainLayout = ((global::JaltaRix.Rebrand.Xaml.BaseStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "MainLayout"));
            ScheduledPaymentNotification = ((global::Xamarin.Forms.Frame)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "ScheduledPaymentNotification"));
            EntryTitleLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "EntryTitleLabel"));
            PaymentsActionBar = ((global::JaltaRix.Rebrand.Xaml.Components.ActionBar)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PaymentsActionBar"));
            FilterByTypeLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "FilterByTypeLabel"));
            // Spans are looked up by name as well, so the filter, sort, date range and search text
            // can be set on their own inside the surrounding labels.
            FilterTypeLabel = ((global::Xamarin.Forms.Span)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "FilterTypeLabel"));
            SortByTypeLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "SortByTypeLabel"));
            SortTypeLabel = ((global::Xamarin.Forms.Span)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "SortTypeLabel"));
            DateRangeLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "DateRangeLabel"));
            DateRangeFilterLabel = ((global::Xamarin.Forms.Span)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "DateRangeFilterLabel"));
            ClearAllButton = ((global::JaltaRix.Rebrand.Xaml.ListStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "ClearAllButton"));
            ClearAllLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "ClearAllLabel"));
            SearchBarNoResultsLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "SearchBarNoResultsLabel"));
            SearchTermLabel = ((global::Xamarin.Forms.Span)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "SearchTermLabel"));
            FilterNoResultsLabel = ((global::JaltaRix.Rebrand.Xaml.BCLabel)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "FilterNoResultsLabel"));
            PaymentsCollectionView = ((global::Xamarin.Forms.ListView)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PaymentsCollectionView"));
            NoPaymentActivityLayout = ((global::JaltaRix.Rebrand.Xaml.BaseStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "NoPaymentActivityLayout"));
            ActionButtons = ((global::JaltaRix.Rebrand.Xaml.ListStackLayout)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "ActionButtons"));
            RequestPaymentButton = ((global::JaltaRix.Rebrand.Xaml.PrimaryButton)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "RequestPaymentButton"));
            PayButton = ((global::JaltaRix.Rebrand.Xaml.PrimaryButton)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PayButton"));
            DisconnectedView = ((global::JaltaRix.Rebrand.Xaml.Components.DisconnectedView)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "DisconnectedView"));
            ErrorView = ((global::JaltaRix.Rebrand.Xaml.Components.ErrorView)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "ErrorView"));
            LoadingView = ((global::JaltaRix.Rebrand.Xaml.Components.LoadingView)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "LoadingView"));
            PageFooter = ((global::JaltaRix.Rebrand.Xaml.Components.NavigationFooter)global::Xamarin.Forms.NameScopeExtensions.FindByName((global::Xamarin.Forms.Element)this, "PageFooter"));
        }

        /// <summary>
        /// Reports whether the view model has a money transfer manager. Any failure while reading
        /// it counts as absent rather than reaching the caller.
        /// </summary>
        private async Task<bool> HasMoneyTransferManagerAsync()
        {
            try
            {
                // A null ViewModel raises NullReferenceException here, which the catch below turns
                // into false.
                return ViewModel.MoneyTransferManager != null;
            }
            catch (Exception ex)
            {
                // The exception is only reported in the background and then swallowed, so callers
                // see false and are not told why.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
    }
}
