/*
 * Handles the optional contact fields of the card page (name, phone, email and a four-part
 * address), their validation and error highlighting, and the outcome of an edit request. Tapping a
 * pill toggles a field layout's visibility and sets the matching Added flag, which
 * PerformValidation later reads to decide which entries to check. While editing, hiding a field
 * also strips matching entries from EditingCard.Fields. The AddOrRemove methods set the same
 * flags, layouts and pills from code on the main thread, and the focus and text-change handlers
 * clear the error states that validation sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml.Controls;
using Telerik.XamarinForms.Primitives;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    /// <summary>
    /// Create card page
    /// </summary>
    public partial class CreateCardPage : BaseSubPage
    {
        /// <summary>
        /// Handle the edit card results to refresh details page
        /// </summary>
        /// <param name="result"></param>
        /// <param name="request"></param>
        private async Task HandleEditCardResults(EditCardResult result, EditCardRequest request)
        {
            // Any exception is reported to Raygun and swallowed after the spinner is cleared, so
            // the caller never sees it.
            try
            {
                // A null result compares as not true, so it takes the failure branch and gets the
                // generic connectivity message below.
                if (result?.Success == true)
                {
                    // The spinner is cleared and the card page is cleared and refreshed before
                    // popping, so the refresh is already requested when this page leaves the
                    // stack.
                    ClearPopupLoadingSpinner();
                    CardPage.ClearUiFields();
                    CardPage.RefreshCard();
                    await PopPageAsync();
                }
                else
                {
                    ClearPopupLoadingSpinner();

                    // A null result or a null or empty ErrorMessage falls back to the fixed
                    // connectivity text; any non-empty server message is shown as is.
                    var errorMessage = string.IsNullOrEmpty(result?.ErrorMessage)
                            ? "Please make sure you are connected to the internet and try again."
                            : result.ErrorMessage;

                    ShowErrorAlert("Error Creating Event", errorMessage);
                    // Only the TitleEmpty error code highlights a field; other error codes show
                    // just the alert.
                    if (result?.ErrorCode == EditCardError.TitleEmpty)
                    {
                        ShowTitleErrorState(true, true);
                    }

                    // Re-enabling the button lets the user submit again after a failed edit.
                    btnCreateCard.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }




        /// <summary>
        /// Checks every visible field without stopping at the first failure, so all invalid entries
        /// are highlighted at once. Returns true only if every checked entry passes
        /// AppCommonHelper.ValidateString. Only a failed title scrolls the view, and that scroll is
        /// awaited before the other fields are checked.
        /// </summary>
        private async Task<bool> PerformValidation()
        {
            bool fieldsValid = true;

            if (!AppCommonHelper.ValidateString(CardTitleEntry.Text, 1))
            {
                fieldsValid = false;
                ShowTitleErrorState(true, false);
                await CreateCardScrollView.ScrollToAsync(CardTitleEntry, ScrollToPosition.MakeVisible, true);
            }

            // Each optional group is checked only when its Added flag is set, so hidden fields
            // never block submission.
            if (AddedName)
            {
                if (!AppCommonHelper.ValidateString(CardNameEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowNameErrorState(true);
                }
            }

            if (AddedPhone)
            {
                if (!AppCommonHelper.ValidateString(CardPhoneNumberEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowPhoneErrorState(true);
                }
            }

            if (AddedEmail)
            {
                if (!AppCommonHelper.ValidateString(CardEmailEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowEmailErrorState(true);
                }
            }

            // The address counts as one pill but has four entries, each validated and flagged on
            // its own; for example, a filled street with an empty city and zip marks just those
            // two.
            if (AddedAddress)
            {
                if (!AppCommonHelper.ValidateString(CardAddressEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowAddressErrorState(true);
                }

                if (!AppCommonHelper.ValidateString(CardCityEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowCityErrorState(true);
                }

                if (!AppCommonHelper.ValidateString(CardStateEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowStateErrorState(true);
                }

                if (!AppCommonHelper.ValidateString(CardZipCodeEntry.Text, 1))
                {
                    fieldsValid = false;
                    ShowZipErrorState(true);
                }
            }

            return fieldsValid;
        }




        /// <summary>
        /// Flips the expander, then rotates the indicator to 180 degrees when expanded and back to
        /// 0 when collapsed.
        /// </summary>
        private async void AddFields_Tapped(object sender, EventArgs e)
        {
            AddFieldsExpander.IsExpanded = !AddFieldsExpander.IsExpanded;
            await AddFieldsIndicator.RotateTo(AddFieldsExpander.IsExpanded ? 180 : 0);
        }



        /// <summary>
        /// The Added flag always mirrors the layout's new visibility, so validation follows what
        /// the user sees.
        /// </summary>
        private async void NamePill_OnPillTapped()
        {
            CardNameEntryLayout.IsVisible = !CardNameEntryLayout.IsVisible;
            AddedName = CardNameEntryLayout.IsVisible;
            if (AddedName)
            {
                // The short delay comes before the layout's Y and Height are read. The scroll then
                // targets Y + Height; for example, a layout at Y 400 with Height 120 scrolls to
                // 520.
                await Task.Delay(100);
                await CreateCardScrollView.ScrollToAsync(0, CardNameEntryLayout.Y + CardNameEntryLayout.Height, true);
            }

            // When editing, hiding the field removes it from EditingCard; showing it again does
            // not add anything back here.
            if (IsEditingCard)
            {
                if (!AddedName)
                {
                    RemoveEditCardField(InfoLibraryFieldType.Name);
                }
            }
        }



        /// <summary>
        /// Same toggle, scroll and edit-removal flow as the name pill, applied to the phone layout.
        /// </summary>
        private async void PhoneNumberPill_OnPillTapped()
        {
            CardPhoneNumberLayout.IsVisible = !CardPhoneNumberLayout.IsVisible;
            AddedPhone = CardPhoneNumberLayout.IsVisible;

            if (AddedPhone)
            {
                await Task.Delay(100);
                await CreateCardScrollView.ScrollToAsync(0, CardPhoneNumberLayout.Y + CardPhoneNumberLayout.Height, true);
            }

            if (IsEditingCard)
            {
                if (!AddedPhone)
                {
                    RemoveEditCardField(InfoLibraryFieldType.Phone);
                }
            }
        }



        /// <summary>
        /// Same toggle, scroll and edit-removal flow as the name pill, applied to the email layout.
        /// </summary>
        private async void EmailPill_OnPillTapped()
        {
            CardEmailEntryLayout.IsVisible = !CardEmailEntryLayout.IsVisible;
            AddedEmail = CardEmailEntryLayout.IsVisible;

            if (AddedEmail)
            {
                await Task.Delay(100);
                await CreateCardScrollView.ScrollToAsync(0, CardEmailEntryLayout.Y + CardEmailEntryLayout.Height, true);
            }

            if (IsEditingCard)
            {
                if (!AddedEmail)
                {
                    RemoveEditCardField(InfoLibraryFieldType.Email);
                }
            }
        }



        /// <summary>
        /// One pill controls the whole address block, so hiding it while editing removes all four
        /// address field types from the card.
        /// </summary>
        private async void AddressNumberPill_OnPillTapped()
        {

            AddressEntryLayout.IsVisible = !AddressEntryLayout.IsVisible;
            AddedAddress = AddressEntryLayout.IsVisible;

            if (AddedAddress)
            {
                await Task.Delay(100);
                await CreateCardScrollView.ScrollToAsync(0, AddressEntryLayout.Y + AddressEntryLayout.Height, true);
            }

            if (IsEditingCard)
            {
                if (!AddedAddress)
                {
                    RemoveEditCardField(InfoLibraryFieldType.StreetAddress);
                    RemoveEditCardField(InfoLibraryFieldType.Zip);
                    RemoveEditCardField(InfoLibraryFieldType.State);
                    RemoveEditCardField(InfoLibraryFieldType.City);
                }
            }
        }



        /// <summary>
        /// Used for editing of card to add/remove name field
        /// </summary>
        /// <param name="added"></param>
        /// <param name="value"></param>
        private void AddOrRemoveNameField(bool added, string value)
        {
            // Only exceptions raised while scheduling are caught here; the lambda runs later on
            // the main thread, outside this try.
            try
            {
                // Marshalled to the main thread so the flag, layout, pill and entry are updated
                // together on the UI thread whatever thread calls this.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddedName = added;
                    CardNameEntryLayout.IsVisible = added;
                    NamePill.SelectPill(added);
                    // Removing the field also empties the entry, so a later re-add starts blank
                    // rather than with the old value.
                    CardNameEntry.Text = added ? value : string.Empty;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }



        /// <summary>
        /// Used for editing of card to add/remove phone field
        /// </summary>
        /// <param name="added"></param>
        /// <param name="value"></param>
        private void AddOrRemovePhoneField(bool added, string value)
        {
            try
            {
                // Same main-thread update as the name field, applied to the phone flag, layout,
                // pill and entry.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddedPhone = added;
                    CardPhoneNumberLayout.IsVisible = added;
                    PhoneNumberPill.SelectPill(added);
                    CardPhoneNumberEntry.Text = added ? value : string.Empty;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }



        /// <summary>
        /// Used for editing of card to add/remove email field
        /// </summary>
        /// <param name="added"></param>
        /// <param name="value"></param>
        private void AddOrRemoveEmailField(bool added, string value)
        {
            try
            {
                // Same main-thread update as the name field, applied to the email flag, layout,
                // pill and entry.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddedEmail = added;
                    CardEmailEntryLayout.IsVisible = added;
                    EmailPill.SelectPill(added);
                    CardEmailEntry.Text = added ? value : string.Empty;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }



        /// <summary>
        /// Used for editing of card to add/remove address field
        /// </summary>
        /// <param name="added"></param>
        private void AddOrRemoveAddressField(bool added)
        {
            try
            {
                // Unlike the other AddOrRemove methods, this sets no entry text; the four address
                // entries keep whatever they hold.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddedAddress = added;
                    AddressEntryLayout.IsVisible = added;
                    AddressNumberPill.SelectPill(added);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }




        /// <summary>
        /// Focusing an entry clears the error highlight that PerformValidation set for it.
        /// </summary>
        private void NameFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowNameErrorState(false);
        }



        private void PhoneFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowPhoneErrorState(false);
        }



        private void EmailFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowEmailErrorState(false);
        }



        private void AddressFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowAddressErrorState(false);
        }



        private void CityFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowCityErrorState(false);
        }



        private void StateFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowStateErrorState(false);
        }



        private void ZipFieldEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowZipErrorState(false);
        }



        /// <summary>
        /// Handle the header go back button
        /// </summary>
        private async void NavigationHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // Returns to the previous page without saving anything.
            await PopPageAsync();
        }



        /// <summary>
        /// Helper method to remove given field type from editing card
        /// </summary>
        /// <param name="type"></param>
        private void RemoveEditCardField(InfoLibraryFieldType type)
        {
            // With no card being edited there is nothing to remove, so the call does nothing.
            if (EditingCard != null)
            {
                // FirstOrDefault yields null when no field has the type, so the Contains check
                // fails and nothing is removed. Each call removes only the first field of that
                // type; any further fields of the same type stay.
                if (EditingCard.Fields.Contains(EditingCard.Fields.FirstOrDefault(f => f.Type == type)))
                {
                    EditingCard.Fields.Remove(EditingCard.Fields.FirstOrDefault(f => f.Type == type));
                }
            }
        }



        private void ShareCardSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // CardIsShared always holds the switch's latest value.
            CardIsShared = e.Value;
        }



        private void CardNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the name error at once rather than waiting for the next validation;
            // any exception is reported and swallowed.
            try { ShowNameErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the phone error, reporting and swallowing any exception.
            try { ShowPhoneErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardEmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the email error, reporting and swallowing any exception.
            try { ShowEmailErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardAddressEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the street error, reporting and swallowing any exception.
            try { ShowAddressErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardCityEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the city error, reporting and swallowing any exception.
            try { ShowCityErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardStateEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the state error, reporting and swallowing any exception.
            try { ShowStateErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }




        private void CardZipCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing clears the zip error, reporting and swallowing any exception.
            try { ShowZipErrorState(false); } catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }
    }
}
