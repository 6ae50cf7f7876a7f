/*
 * Shows a popup list of country codes and records the one the user picks. The constructor fills
 * the list. Each newly checked radio button stores its matching code in SelectedCountryCode, and
 * closing pops the popup. SelectedCountryCode and IsCancelled are what the page leaves behind. A
 * cancel sets IsCancelled but does not clear an earlier selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup
{
    public partial class CountryCodeSelectorPopup : BaseBCPopupPage
    {

        public CountryCode SelectedCountryCode { get; set; }
        List<CountryCode> CountryCodes { get; set; }
        public bool IsCancelled { get; set; }

        public CountryCodeSelectorPopup(List<CountryCode> countryCodes)
        {
            InitializeComponent();
            // An empty input is replaced with a new empty list; otherwise CountryCodes refers to
            // the caller's own list.
            CountryCodes = countryCodes.Count > 0 ? countryCodes : new List<CountryCode>();
            PopulateList(CountryCodes);
        }

        void PopulateList(List<CountryCode> list)
        {
            try
            {
                //set source
                var countryCodes = new ObservableCollection<CountryCode>(list);

                //source
                ListCountryCodes.ItemsSource = countryCodes;
                // The empty case is skipped because Count-1 would give index -1.
                if (countryCodes.Count > 0)
                    ListCountryCodes.ScrollTo(countryCodes[countryCodes.Count-1], ScrollToPosition.Start, false);

            }
            catch (Exception e) { RaygunHelper.SendInBackground(e); }
        }

        void Close_clicked(object sender, EventArgs e)
        {
            // This path and the header's close mark the popup as cancelled. Saving leaves
            // IsCancelled false, so callers can tell the two closes apart.
            IsCancelled = true;
            Close();
        }

        void Close()
        {
            // PopAsync is not awaited, so Close returns before the animated pop finishes.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // CheckedChanged also fires for the button being unchecked; only the newly checked
                // one updates the selection.
                if (!e.Value) return;
                var radioBtn = sender as PrimaryRadioButton;
                // Find compares Code with the button's Value as a string; with no match it returns
                // null, which leaves SelectedCountryCode null.
                SelectedCountryCode = CountryCodes.Find(x => x.Code == radioBtn.Value.ToString());
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        void btnSave_Clicked(object sender, EventArgs e)
        {
           
            Close();
        }

        async void PopupHeader_OnCloseTapped()
        {
            IsCancelled = true;
            await ClosePopup();
        }
    }
}
