/*
 * Code-behind for a card library screen that reacts to its view model and forwards user input back
 * to it. The constructor subscribes to the view model's copy, delete, filter and sort events,
 * turning their boolean results into alerts or a scroll back to the first card. OnAppearing raises
 * IsBusy, attaches the collection's BatchCommitted handler and awaits InitLoadSetup; that handler
 * hides the loading indicator only once IsBusy is false again. Card taps branch on the mode:
 * Delete mode offers copy or delete through an action sheet, while Selecet mode toggles selection,
 * capped at three cards when multiple selection is enabled.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels.InfoLibrary;
using JaltaRix.Core;
using JaltaRix.ViewModels.InfoCard;
using JaltaRix.Models;
using JaltaRix.Services;
using JaltaRix.Pages.InfoLibrary_InfoCard;
using JaltaRix.TPControls;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// Passed to ViewModel.SheetButtonTap to say which action-sheet choice the user made for a
        /// card.
        /// </summary>
        enum SheetButtonText
        {
            Delete,
            Copy
        };
        public InfoLibraryPage() : base(true)
        {
            InitializeComponent();

            // A true result shows the success text and a false one the failure text; both branches
            // set IsPopupNeeded only after the alert has been dismissed.
            ViewModel.CopyRequest += async (sender, args) =>
            {
                if (args)
                {
                    await DisplayAlert(ResourceLoader.GetString(ResourceStringsEntries.Notice), ResourceLoader.GetString(ResourceStringsEntries.CopySuccess), ResourceLoader.GetString(ResourceStringsEntries.ConfirmButton));
                    ViewModel.IsPopupNeeded = true;
                }
                else
                {
                    await DisplayAlert(ResourceLoader.GetString(ResourceStringsEntries.ErrorAlert), ResourceLoader.GetString(ResourceStringsEntries.CopyFailure), ResourceLoader.GetString(ResourceStringsEntries.TryAgain));
                    ViewModel.IsPopupNeeded = true;
                }
            };

            // The title and button are the same for both outcomes; only the message depends on
            // whether the deletion succeeded.
            ViewModel.DeleteSuccessful += async (sender, args) =>
            {
                var errorMessage = ResourceLoader.GetString(ResourceStringsEntries.DeleteInfoCardError);
                var successMessage = ResourceLoader.GetString(ResourceStringsEntries.DeleteInfoCardSuccess);
                await DisplayAlert(
                    ResourceLoader.GetString(ResourceStringsEntries.Notice),
                    args == true ? successMessage : errorMessage,
                    ResourceLoader.GetString(ResourceStringsEntries.ConfirmButton));
            };

            // The work is posted to the main thread, so the scroll and the alert run there
            // whichever thread raised the event; the ScrollTo result is discarded rather than
            // awaited.
            ViewModel.FilterSuccessful += async (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (args)
                    {
                        _ = InfoLibraryCardCollection.ScrollTo(0);
                    }
                    else
                    {
                        await DisplayAlert(
                            ResourceLoader.GetString(ResourceStringsEntries.Notice),
                            ResourceLoader.GetString(ResourceStringsEntries.SearchResultError),
                            ResourceLoader.GetString(ResourceStringsEntries.TryAgain));
                    }
                });

            };

            // Sorting has no failure branch: the argument is ignored and the list always returns
            // to its first item.
            ViewModel.SortSuccessful += async (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                     _ = InfoLibraryCardCollection.ScrollTo(0);
                });
            };
        }

        /// <summary>
        /// IsBusy is raised before loading so that batch commits during InitLoadSetup leave the
        /// indicator running. Subscribing here and unsubscribing in OnDisappearing keeps one
        /// handler attached per appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            IsBusy = true;
            InfoLibraryCardCollection.BatchCommitted += InfoLibraryCardCollectionBatchCommitted;
            await ViewModel.InitLoadSetup();
            IsBusy = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            InfoLibraryCardCollection.BatchCommitted -= InfoLibraryCardCollectionBatchCommitted;
        }

        /// <summary>
        /// The indicator is hidden only by a batch commit that happens after loading has finished;
        /// commits made while busy leave it visible.
        /// </summary>
        private void InfoLibraryCardCollectionBatchCommitted(object sender, Xamarin.CommunityToolkit.UI.Views.Internals.IBatchCommittedEventArgs e)
        {
            if (!IsBusy)
            {
                LoadingIndicator.IsRunning = false;
                LoadingIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// A null card is ignored, so neither mode does anything for it.
        /// </summary>
        private async void OnCardTapped(InfoLibraryCard card, InfoLibraryMode mode)
        {
            if (card == null)
                return;

            switch (mode)
            {
                case InfoLibraryMode.Delete:
                    var action = await DisplayActionSheet(
                        string.Format(ResourceLoader.GetString(ResourceStringsEntries.DeleteTitleOrCopy), card.Title), 
                        ResourceLoader.GetString(ResourceStringsEntries.CancelButton),
                        null, 
                        ResourceLoader.GetString(ResourceStringsEntries.Delete), 
                        ResourceLoader.GetString(ResourceStringsEntries.Copy));
                    switch (action == ResourceLoader.GetString(ResourceStringsEntries.Copy) ? "Copy"
                        : action == ResourceLoader.GetString(ResourceStringsEntries.Delete) ? "Delete" : null)
                    {
                        // The sheet result is matched against the localized button texts and
                        // mapped onto the fixed case labels below.
                        case "Copy":
                            SheetButtonText copy = new SheetButtonText();
                            copy = SheetButtonText.Copy;
                            await ViewModel.SheetButtonTap(copy, card);
                            break;
                        case "Delete":
                            // Deletion needs a second confirmation; answering no ends the tap
                            // without calling the view model or setting IsPopupNeeded.
                            var YesNoDelete = await this.DisplayAlert(
                                ResourceLoader.GetString(ResourceStringsEntries.DeleteInfoCard),
                                ResourceLoader.GetString(ResourceStringsEntries.DeleteInfoCardMessage),
                                ResourceLoader.GetString(ResourceStringsEntries.YesDeleteButton),
                                ResourceLoader.GetString(ResourceStringsEntries.NoButton));

                            if (YesNoDelete)
                            {
                                SheetButtonText delete = new SheetButtonText();
                                delete = SheetButtonText.Delete;
                                await ViewModel.SheetButtonTap(delete, card);
                            }
                            break;
                        // Reached when the sheet is cancelled or dismissed, since the result then
                        // matches neither localized button text.
                        default:
                            ViewModel.IsPopupNeeded = true;
                            break;
                    }
                    break;

                case InfoLibraryMode.Selecet:
                    // The cap applies only when selecting a new card; deselecting is always
                    // allowed. With three cards already selected, tapping a fourth shows
                    // MaximumReached and returns without toggling; with two selected, the tap
                    // makes it three.
                    if (ViewModel.IsMultipleCardSelectionEnabled == true && card.IsSelected == false)
                    {
                        // Counts across all DisplayCards, so selections made earlier in the list
                        // still count towards the limit.
                        var count = ViewModel.DisplayCards.Where(_card => _card.IsSelected == true).Count();
                        if (count >= 3)
                        {
                            await DisplayAlert(ResourceLoader.GetString(ResourceStringsEntries.Notice), ResourceLoader.GetString(ResourceStringsEntries.MaximumReached), ResourceLoader.GetString(ResourceStringsEntries.ConfirmButton));
                            return;
                        }
                    }
                   
                    card.IsSelected = !card.IsSelected;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The entry loses focus before the view model clears the search.
        /// </summary>
        async void ClearSearchEntry_Clicked(System.Object sender, System.EventArgs e)
        {
            SearchEntry.Unfocus();
            await ViewModel.PerformClearSearch();
        }

        /// <summary>
        /// The entry text is copied into SearchKey before the command runs, so the search uses what
        /// the user typed.
        /// </summary>
        void SearchEntry_Completed(System.Object sender, JaltaRix.Core.TPEntry.TPEntryCompletedEventArgs e)
        {
            ViewModel.SearchKey = SearchEntry.Text;
            ViewModel.PerformSearchCommand.Execute(null);
        }

        /// <summary>
        /// Uses the same busy bracket as OnAppearing, so the indicator handling in the batch
        /// handler also applies to this reload.
        /// </summary>
        async void InfoCardAdded_Clicked(System.Object sender, System.EventArgs e)
        {
            IsBusy = true;
            await ViewModel.InitLoadSetup();
            IsBusy = false;
        }

        /// <summary>
        /// Toggles between Delete and None; any mode other than Delete switches to Delete.
        /// NotifyDelete is told true on entering Delete and false on leaving it.
        /// </summary>
        void FrameBorder_OnClick(System.Object sender, System.EventArgs e)
        {
            if (DeviceMode == DeviceMode.Delete)
            {
                DeviceMode = DeviceMode.None;
                NotifyInformationManager.NotifyDelete(false);
            }
            else
            {
                DeviceMode = DeviceMode.Delete;
                NotifyInformationManager.NotifyDelete(true);
            }
        }
    }
}
