/*
 * Loads the page's XAML into this PaymentsPage and then fills each named-element field by looking
 * it up in the page's name scope. A second helper reports whether the view model currently holds a
 * money transfer manager. The markup must be loaded before the lookups run, because the names only
 * exist in the scope once loading has registered them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentsPage : BasePage<PaymentsPageViewModel>
    {
        /// <summary>
        /// Must run before any code reads the element fields below, since they are only assigned
        /// here.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Builds the visual tree from the markup tied to the PaymentsPage type and registers
            // every x:Name in this page's name scope. Each FindByName call that follows depends on
            // this having run.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<PaymentsPage>(this, typeof(PaymentsPage));
            // Each lookup uses the exact name string from the markup, and the generic type must
            // match the element declared there. A name that is renamed in the markup has to be
            // changed here too.
            PageLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.PageStackLayout>(this, "PageLayout");
            PageHeader = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.NavigationHeader>(this, "PageHeader");
            PageBody = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BodyAbsoluteLayout>(this, "PageBody");
            FeatureView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>(this, "FeatureView");
            MainLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>(this, "MainLayout");
            ScheduledPaymentNotification = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "ScheduledPaymentNotification");
            EntryTitleLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "EntryTitleLabel");
            PaymentsActionBar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.ActionBar>(this, "PaymentsActionBar");
            FilterByTypeLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "FilterByTypeLabel");
            // FilterTypeLabel is fetched as a Span, a run of text inside a formatted label, not a
            // label of its own. SortTypeLabel, DateRangeFilterLabel and SearchTermLabel work the
            // same way.
            FilterTypeLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "FilterTypeLabel");
            SortByTypeLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "SortByTypeLabel");
            SortTypeLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "SortTypeLabel");
            DateRangeLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "DateRangeLabel");
            DateRangeFilterLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "DateRangeFilterLabel");
            // ClearAllButton is fetched as a ListStackLayout, not a button type, so code that uses
            // it gets layout members only.
            ClearAllButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.ListStackLayout>(this, "ClearAllButton");
            ClearAllLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "ClearAllLabel");
            SearchBarNoResultsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "SearchBarNoResultsLabel");
            SearchTermLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Span>(this, "SearchTermLabel");
            FilterNoResultsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BCLabel>(this, "FilterNoResultsLabel");
            // Despite its name, PaymentsCollectionView is fetched as a ListView, so its API is
            // that of ListView.
            PaymentsCollectionView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "PaymentsCollectionView");
            NoPaymentActivityLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.BaseStackLayout>(this, "NoPaymentActivityLayout");
            ActionButtons = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.ListStackLayout>(this, "ActionButtons");
            RequestPaymentButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>(this, "RequestPaymentButton");
            PayButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.PrimaryButton>(this, "PayButton");
            // DisconnectedView, ErrorView and LoadingView are separate components, each fetched
            // under its own type.
            DisconnectedView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.DisconnectedView>(this, "DisconnectedView");
            ErrorView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.ErrorView>(this, "ErrorView");
            LoadingView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.LoadingView>(this, "LoadingView");
            PageFooter = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::JaltaRix.Rebrand.Xaml.Components.NavigationFooter>(this, "PageFooter");
        }

        /// <summary>
        /// The body contains no await, so the returned task is already complete when the method
        /// returns.
        /// </summary>
        private async Task<bool> HasMoneyTransferManagerAsync()
        {
            try
            {
                // True only when ViewModel exists and its MoneyTransferManager is non-null. If
                // ViewModel is null, the member access throws and the catch below handles it.
                return ViewModel.MoneyTransferManager != null;
            }
            catch (Exception ex)
            {
                // The exception goes to RaygunHelper.SendInBackground and is not rethrown. Callers
                // therefore see false, the same result as having no manager.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
    }
}
