/*
 * Drives the sidebar's Records and My Account sections. Each tap handler repaints the row
 * highlights so that only the tapped item looks selected, replaces the root navigation page, and
 * usually logs a navigation event. Highlight changes are queued with
 * Device.BeginInvokeOnMainThread, so they apply after the handler returns, in the order they were
 * queued. Handler exceptions go to RaygunHelper and are not rethrown. Sign-out goes through a
 * confirmation action sheet, and the beta switch updates local branding flags only when the
 * account API reports success.
 */
using System;
using System.ComponentModel;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Reports;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.Models;
using AppAction = ALRITRA.Core.Models.EventTracking.AppAction;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    public partial class SidebarPage : BaseContentPage
    {
        #region UI Related Functions
        /// <summary>
        /// Paints the Calendar row: selected gives a #096767 background with white text, and
        /// unselected restores a white background with #6f6f6f text. The work is posted to the main
        /// thread, so callers on any thread can use it, but the change lands later and in queue
        /// order.
        /// </summary>
        void SetCalendarRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    CalendarRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    CalendarRecordLabel.TextColor = Color.White;
                }
                else
                {
                    CalendarRecordLayout.BackgroundColor = Color.White;
                    CalendarRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        /// <summary>
        /// Same two-state painting as the Calendar row, applied to the Journal row's layout and
        /// label.
        /// </summary>
        private void SetJournalRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    JournalRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    JournalRecordLabel.TextColor = Color.White;
                }
                else
                {
                    JournalRecordLayout.BackgroundColor = Color.White;
                    JournalRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        /// <summary>
        /// Same two-state painting, applied to the InfoLibrary row.
        /// </summary>
        private void SetInfoLibraryRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    InfoLibraryRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    InfoLibraryRecordLabel.TextColor = Color.White;
                }
                else
                {
                    InfoLibraryRecordLayout.BackgroundColor = Color.White;
                    InfoLibraryRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        /// <summary>
        /// Same two-state painting, applied to the Payments row.
        /// </summary>
        private void SetPaymentsRecordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    PaymentsRecordLayout.BackgroundColor = Color.FromHex("#096767");
                    PaymentsRecordLabel.TextColor = Color.White;
                }
                else
                {
                    PaymentsRecordLayout.BackgroundColor = Color.White;
                    PaymentsRecordLabel.TextColor = Color.FromHex("#6f6f6f");
                }
            });
        }

        /// <summary>
        /// Clears the highlight on all six Records rows, including Communications and Calling,
        /// which are painted by their own setters. The My Account navigation methods call this so
        /// that no Records row stays lit.
        /// </summary>
        public void DeselectAllRecords()
        {
            SetCommunicationsRecordSelected(false);
            SetCallingRecordSelected(false);
            SetCalendarRecordSelected(false);
            SetJournalRecordSelected(false);
            SetInfoLibraryRecordSelected(false);
            SetPaymentsRecordSelected(false);
        }
        #endregion

        #region UI Event Handlers

        /// <summary>
        /// The six Records handlers follow one pattern. Each clears the communications highlights,
        /// marks its own row and clears the other five, clears the My Account rows, then swaps the
        /// root page and logs a Records navigation event. If anything throws, the highlight updates
        /// are already queued, so the new row can look selected while the previous page stays.
        /// </summary>
        private void CommunicationsRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(true);
                SetCallingRecordSelected(false);
                SetCalendarRecordSelected(false);
                SetJournalRecordSelected(false);
                SetInfoLibraryRecordSelected(false);
                SetPaymentsRecordSelected(false);
                DeselectAllMyAccount();

                // A new page instance is built on every tap, so nothing from an earlier visit is
                // reused.
                SetRootNavigationPage(new JaltaRix.Pages.Reports.ConversationRecordPage());
                // Logged only after SetRootNavigationPage returns; a navigation exception skips
                // the tracking event.
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern as the Communications handler, but it marks the Calling row and opens
        /// CallRecordPage.
        /// </summary>
        private void CallingRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(false);
                SetCallingRecordSelected(true);
                SetCalendarRecordSelected(false);
                SetJournalRecordSelected(false);
                SetInfoLibraryRecordSelected(false);
                SetPaymentsRecordSelected(false);
                DeselectAllMyAccount();

                SetRootNavigationPage(new CallRecordPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern, for the Calendar row and CalendarRecordPage.
        /// </summary>
        private void CalendarRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(false);
                SetCallingRecordSelected(false);
                SetCalendarRecordSelected(true);
                SetJournalRecordSelected(false);
                SetInfoLibraryRecordSelected(false);
                SetPaymentsRecordSelected(false);
                DeselectAllMyAccount();

                SetRootNavigationPage(new JaltaRix.Pages.Reports.CalendarRecordPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern, for the Journal row and JournalRecordPage.
        /// </summary>
        private void JournalRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(false);
                SetCallingRecordSelected(false);
                SetCalendarRecordSelected(false);
                SetJournalRecordSelected(true);
                SetInfoLibraryRecordSelected(false);
                SetPaymentsRecordSelected(false);
                DeselectAllMyAccount();

                SetRootNavigationPage(new JaltaRix.Pages.Reports.JournalRecordPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern, for the InfoLibrary row and InfoLibraryRecordPage.
        /// </summary>
        private void InfoLibraryRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(false);
                SetCallingRecordSelected(false);
                SetCalendarRecordSelected(false);
                SetJournalRecordSelected(false);
                SetInfoLibraryRecordSelected(true);
                SetPaymentsRecordSelected(false);
                DeselectAllMyAccount();

                SetRootNavigationPage(new InfoLibraryRecordPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern, for the Payments row and PaymentsRecordPage.
        /// </summary>
        private void PaymentsRecordTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                SetCommunicationsRecordSelected(false);
                SetCallingRecordSelected(false);
                SetCalendarRecordSelected(false);
                SetJournalRecordSelected(false);
                SetInfoLibraryRecordSelected(false);
                SetPaymentsRecordSelected(true);
                DeselectAllMyAccount();

                SetRootNavigationPage(new PaymentsRecordPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Records);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reacts only when IsExpanded changes and is now true. In that case it collapses Records
        /// and MyCommunications, so only one section is open at a time. Collapsing MyAccount does
        /// nothing here.
        /// </summary>
        private void MyAccount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                try
                {
                    if (e.PropertyName == "IsExpanded" && MyAccount.IsExpanded)
                    {
                        Records.IsExpanded = false;
                        MyCommunications.IsExpanded = false;

                        // The icons are loaded on the first expansion. Only AccountSettingsIcon is
                        // checked, on the understanding that all three icons are set together;
                        // after that, the setters below keep them in sync.
                        if (AccountSettingsIcon.Source == null)
                        {
                            AccountSettingsIcon.Source = "user_cog_solid_gray_lg.png";
                            PasswordIcon.Source = "key_solid_gray.png";
                            SignOutIcon.Source = "lock_alt_solid_gray.png";
                        }
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Like the Records rows, but this also swaps the key icon between its white and gray
        /// versions so it stays visible against either background.
        /// </summary>
        private void SetPasswordSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    PasswordLayout.BackgroundColor = Color.FromHex("#096767");
                    PasswordLabel.TextColor = Color.White;
                    PasswordIcon.Source = "key_solid_white.png";
                }
                else
                {
                    PasswordLayout.BackgroundColor = Color.White;
                    PasswordLabel.TextColor = Color.FromHex("#6f6f6f");
                    PasswordIcon.Source = "key_solid_gray.png";
                }
            });
        }

        /// <summary>
        /// The unselected icon is the _lg gray variant, the same file MyAccount_PropertyChanged
        /// loads first.
        /// </summary>
        private void SetAccountSettingsSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    AccountSettingsLayout.BackgroundColor = Color.FromHex("#096767");
                    AccountSettingsLabel.TextColor = Color.White;
                    AccountSettingsIcon.Source = "user_cog_solid_white.png";
                }
                else
                {
                    AccountSettingsLayout.BackgroundColor = Color.White;
                    AccountSettingsLabel.TextColor = Color.FromHex("#6f6f6f");
                    AccountSettingsIcon.Source = "user_cog_solid_gray_lg.png";
                }
            });
        }

        /// <summary>
        /// Same three-part painting (background, label, icon) for the Sign Out row.
        /// </summary>
        private void SetSignOutSelected(bool selected)
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                if (selected)
                {
                    SignOutLayout.BackgroundColor = Color.FromHex("#096767");
                    SignOutLabel.TextColor = Color.White;
                    SignOutIcon.Source = "lock_alt_solid_white.png";
                }
                else
                {
                    SignOutLayout.BackgroundColor = Color.White;
                    SignOutLabel.TextColor = Color.FromHex("#6f6f6f");
                    SignOutIcon.Source = "lock_alt_solid_gray.png";
                }
            });
        }

        /// <summary>
        /// Clears all three My Account rows. Every Records handler calls this so that a My Account
        /// row does not stay lit after moving to a record page.
        /// </summary>
        public void DeselectAllMyAccount()
        {
            SetPasswordSelected(false);
            SetAccountSettingsSelected(false);
            SetSignOutSelected(false);
        }

        /// <summary>
        /// Delegates to the public method so that tap and programmatic navigation share the same
        /// highlighting.
        /// </summary>
        private void PasswordTapped(object sender, EventArgs e)
        {
            NavigateToChangePassword();
        }
        /// <summary>
        /// Public, so it can be invoked from outside this page as well as from the tap handler.
        /// Unlike NavigateToAccountSettings, it logs no tracking event.
        /// </summary>
        public void NavigateToChangePassword()
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();
                SetPasswordSelected(true);
                SetAccountSettingsSelected(false);
                SetSignOutSelected(false);

                SetRootNavigationPage(new JaltaRix.Pages.Account.ChangePasswordPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AccountSettingsTapped(object sender, EventArgs e)
        {
            NavigateToAccountSettings();
        }

        /// <summary>
        /// Clears the Communications and Records highlights, lights only Account Settings, opens
        /// AccountSettingsPage and logs under the Settings feature rather than Records.
        /// </summary>
        public void NavigateToAccountSettings()
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();
                SetPasswordSelected(false);
                SetAccountSettingsSelected(true);
                SetSignOutSelected(false);

                SetRootNavigationPage(new AccountSettingsPage());
                _eventTrackingService.TrackAppNavigation(AppAction.AppActionEventFeatures.Settings);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Highlights Sign Out before the confirmation and does not change the root page. If the
        /// user picks Cancel, nothing in this code clears that highlight, so the row stays lit
        /// until another item is tapped.
        /// </summary>
        private void SignOutTapped(object sender, EventArgs e)
        {
            try
            {
                DeselectAllCommunications();
                DeselectAllRecords();
                SetPasswordSelected(false);
                SetAccountSettingsSelected(false);
                SetSignOutSelected(true);
                ShowSignOutConfirmation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The sheet offers Cancel, which has no action, and a destructive Sign Out that runs
        /// DoSignOut. Building or showing the sheet does not itself sign the user out.
        /// </summary>
        private void ShowSignOutConfirmation()
        {
            try
            {
                var config = new ActionSheetConfig()
                                .SetTitle("Are you sure you want to sign out?")
                                .SetCancel("Cancel")
                                .SetDestructive("Sign Out", DoSignOut);

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// async void because it is passed as a plain action callback. The try/catch is therefore
        /// the only place a failure from ExitApplicationAsync can be observed and reported.
        /// </summary>
        private async void DoSignOut()
        {
            try
            {
                // Sign the user out of the application
                await _mainNavigationService.ExitApplicationAsync(true, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens the About page without changing any row highlight and without logging a tracking
        /// event.
        /// </summary>
        private void AboutUsTapped(object sender, EventArgs e)
        {
            try
            {
                SetRootNavigationPage(new AboutPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sends the switch's new value to the account API. Only on response.Success are
        /// UserData.BrandConsistencyEnabled and AppSettings.UseNewBranding both set to that value.
        /// On a failed response the flags keep their old values while the switch stays in its new
        /// position.
        /// </summary>
        private async void BetaToggle_Switched(object sender, ToggledEventArgs e)
        {
            try
            {
                if (e.Value)
                {
                    var response = await _myAccountApiService.ToggleBetaAsync(true);

                    if (response.Success)
                    {
                        UserData.BrandConsistencyEnabled = true;
                        AppSettings.UseNewBranding = true;
                    }
                }
                else
                {
                    var response = await _myAccountApiService.ToggleBetaAsync(false);

                    if (response.Success)
                    {
                        UserData.BrandConsistencyEnabled = false;
                        AppSettings.UseNewBranding = false;
                    }
                }

                // Runs whether or not the API call succeeded, so the navigation service can
                // refresh the toggle. It is skipped only when an exception escapes the API call.
                // The call is queued to the main thread regardless of which thread the await
                // resumed on.
                Device.BeginInvokeOnMainThread(delegate
                {
                    _mainNavigationService.InitBetaToggle();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only records the feedback tap. There is no try/catch here, so an exception from the
        /// tracking service is not reported to Raygun the way the other handlers' exceptions are.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _eventTrackingService.TrackFeedbackButton();
        }

        #endregion

    }
}
