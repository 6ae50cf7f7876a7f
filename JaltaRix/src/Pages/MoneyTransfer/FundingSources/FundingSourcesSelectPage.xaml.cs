/*
 * Shows the manager's valid funding sources as a selectable list, leaving out any with Mfa status
 * and marking the one whose id was passed in. Each constructor stores exactly one of three parent
 * pages, along with the manager and the preselected id, before building the list. When a row is
 * tapped, the chosen source is passed to whichever parent is set, and the page pops itself off the
 * navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.Requests;
using JaltaRix.Pages.MoneyTransfer.Transfers;
using JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.FundingSources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundingSourcesSelectPage : BaseContentPage
    {
        /// <summary>
        /// Filled once by SetupSelections and bound as the list's ItemsSource.
        /// </summary>
        private ObservableCollection<FundingSourceSelectModel> ListViewModel { get; set; } = new ObservableCollection<FundingSourceSelectModel>();

        /// <summary>
        /// Only one of these three is non-null, depending on which constructor ran. The item
        /// handler checks them in declaration order.
        /// </summary>
        private CreateTransferPage CreateTransferPage;
        private CreateRequestPage CreateRequestPage;
        private PayNegativeDwollaBalancePage PayNegativeDwollaBalancePage;

        private MoneyTransferManager MtManager;

        /// <summary>
        /// Null means no row starts out selected.
        /// </summary>
        private int? SelectedSourceId;

        public FundingSourcesSelectPage(CreateTransferPage parent, MoneyTransferManager mtm, int? selectedSourceId)
                : base(true, false)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // These assignments must come before SetupSelections, which reads MtManager and
            // SelectedSourceId.
            MtManager = mtm;
            CreateTransferPage = parent;
            SelectedSourceId = selectedSourceId;
            SetupSelections();
        }

        public FundingSourcesSelectPage(CreateRequestPage parent, MoneyTransferManager mtm, int? selectedSourceId = null)
                : base(true, false)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            MtManager = mtm;
            CreateRequestPage = parent;
            SelectedSourceId = selectedSourceId;
            SetupSelections();
        }

        public FundingSourcesSelectPage(PayNegativeDwollaBalancePage parent, MoneyTransferManager mtm, int? selectedSourceId = null)
            : base(true, false)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            MtManager = mtm;
            PayNegativeDwollaBalancePage = parent;
            SelectedSourceId = selectedSourceId;
            SetupSelections();
        }

        /// <summary>
        /// For example, with sources 3, 5 and 7, where 5 has Mfa status and SelectedSourceId is 7,
        /// the list gets two rows: 3 unselected and 7 selected. If no source's id matches, every
        /// row is unselected.
        /// </summary>
        private void SetupSelections()
        {
            foreach (var source in MtManager.ValidFundingSources)
            {
                if (source.Status != MoneyTransferFundingSourceStatus.Mfa)
                {
                    if (SelectedSourceId.HasValue)
                    {
                        if (source.Id == SelectedSourceId.Value)
                        {
                            ListViewModel.Add(new FundingSourceSelectModel() { FundingSource = source, IsSelected = true });
                        }
                        else
                        {
                            ListViewModel.Add(new FundingSourceSelectModel() { FundingSource = source, IsSelected = false });
                        }
                    }
                    else
                    {
                        ListViewModel.Add(new FundingSourceSelectModel() { FundingSource = source, IsSelected = false });
                    }
                }
            }

            FundingSourcesListView.ItemsSource = ListViewModel;
        }

        /// <summary>
        /// Because this is an async void event handler, exceptions are caught here rather than
        /// propagated to the caller.
        /// </summary>
        private async void FundingSourcesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A null or non-model SelectedItem throws at this line. The catch block handles
                // it, so no parent is updated and the page stays open.
                var selectedFundingSource = (e.SelectedItem as FundingSourceSelectModel).FundingSource;

                if (CreateTransferPage != null)
                {
                    CreateTransferPage.SetSelectedFundingSource(selectedFundingSource);
                }
                else if (CreateRequestPage != null)
                {
                    CreateRequestPage.SetSelectedFundingSource(selectedFundingSource);
                }
                else if (PayNegativeDwollaBalancePage != null)
                {
                    PayNegativeDwollaBalancePage.SetSelectedFundingSource(selectedFundingSource);
                }

                // Popping only after the parent has received the source means the parent already
                // holds the choice when it becomes visible again.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // The exception is reported in the background, and the page is not popped in this
                // case.
                RaygunHelper.SendInBackground(ex);
            }
            
        }
    }
}
