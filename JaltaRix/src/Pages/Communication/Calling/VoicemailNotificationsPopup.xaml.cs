/*
 * Popup that fetches unseen voicemails from the calling data manager each time it appears and
 * shows them in a list, switching between a loading indicator, the list and an empty-state layout.
 * Selecting an entry stores its ItemID in SelectedVoicemailItemID and then closes the popup, so
 * the caller can read the choice afterwards. Exceptions in loading or selection are caught and
 * sent through RaygunHelper rather than rethrown.
 */
using System;
using System.Collections.ObjectModel;
using JaltaRix.Managers.Communication;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class VoicemailNotificationsPopup {

    /// <summary>
    /// The selection handler sets this before closing; it keeps its previous value if the selected
    /// item is not a GenericCall.
    /// </summary>
    public int? SelectedVoicemailItemID { get; set; }

    public ObservableCollection<GenericCall> Calls { get; set; }

    private readonly CallingDataManager _callingDataManager;

    public VoicemailNotificationsPopup() {
      _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();

      InitializeComponent();
      VoicemailsListview.ItemsSource = Calls;
    }

    protected override void OnAppearing() {
      base.OnAppearing();
      // Passing true rebuilds the collection on every appearance, so calls from an earlier showing
      // are not added twice.
      UpdateListView(true);
    }

    private void HideLoadingIndicator() {
      Device.BeginInvokeOnMainThread(() => {
        LoadingIndicator.IsVisible = false;
        VoicemailsListLayout.IsVisible = true;
      }) ;
    }

    private void ShowVoicemailsListView() {
      Device.BeginInvokeOnMainThread(() => {
        LoadingIndicator.IsVisible = false;
        VoicemailsListview.IsVisible = true;
        VoicemailsListview.IsVisible = true;
        EmptyVoicemailsLayout.IsVisible = false;
      });
    }

    private void ShowEmptyVoicemailsLayout() {
      Device.BeginInvokeOnMainThread(() => {
        LoadingIndicator.IsVisible = false;
        VoicemailsListview.IsVisible = false;
        VoicemailsListview.IsVisible = false;
        EmptyVoicemailsLayout.IsVisible = true;
      });
    }

    private async void UpdateListView(bool reset = false) {
      try {
        if (reset) {
          Calls = new ObservableCollection<GenericCall>();
          // The list holds a reference to the old collection, so the new one must be assigned
          // again to be displayed.
          VoicemailsListview.ItemsSource = Calls;
        }

        var results = await (_callingDataManager.GetUnseenVoicemailsAsync());

        if (results.Success) {
          HideLoadingIndicator();

          if (results.Calls.Count == 0) {
            ShowEmptyVoicemailsLayout();
            return;
          }
  
          // Adding to the bound collection raises change notifications the list view reacts to, so
          // the adds run on the main thread.
          await Device.InvokeOnMainThreadAsync(() => {
            foreach (var call in results.Calls) {
              Calls.Add(call);
            }

            ShowVoicemailsListView();
          });
        }
        else {
          // A failed fetch closes the popup instead of showing an error or empty state.
          await ClosePopup();
        }
      }
      catch (Exception e) {
        RaygunHelper.SendInBackground(e);
      }
    }

    private async void VoicemailsListview_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      try {
        var selectedVoicemail = e.CurrentSelection[0] as GenericCall;
        if (selectedVoicemail is not null) {
          SelectedVoicemailItemID = selectedVoicemail.ItemID;
        }
        // The popup closes even when no ID was captured.
        await ClosePopup();
      }
      catch (Exception exception) {
        RaygunHelper.SendInBackground(exception);
      }
    }
  }
}
