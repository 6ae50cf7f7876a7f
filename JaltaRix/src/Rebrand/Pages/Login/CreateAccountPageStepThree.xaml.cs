/*
 * Runs a two-step account-creation screen that asks the user to match with a co-parent, first by
 * match ID and then by co-parent email. currentStep decides which layout is visible. The Yes
 * button opens the popover for the current step and passes this page to it as the
 * IMatchInterruptPage. When a popover closes, a recorded match pushes MatchAccountPage; otherwise
 * the page advances one step, just as Skip does. Advancing past the email step pushes
 * CoparentInfoPage.
 */
using System;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Interfaces;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateAccountPageStepThree : BasePage, IMatchInterruptPage
    {
        /// <summary>
        /// Only MatchId and MatchEmail are handled. Any other value hides both layouts, and makes
        /// Yes do nothing and Skip only refresh the UI.
        /// </summary>
        private CreateAccountMatchWithCoparentStepEnum currentStep;
        /// <summary>
        /// Changed only through SetMatched and never reset here. The Disappearing handlers read it
        /// to choose between MatchAccountPage and advancing a step.
        /// </summary>
        private bool _matched;

        public CreateAccountPageStepThree():
            base(true, true, false, false)
        {
            InitializeComponent();
            InitPage();
        }

        protected override void InitPage()
        {
            currentStep = CreateAccountMatchWithCoparentStepEnum.MatchId;

            UpdateUI();
        }

        private void UpdateUI()
        {
            // Visibility is set inside a main-thread invoke, so callers may run UpdateUI from any
            // thread. Exactly one layout is shown for each handled step.
            Device.BeginInvokeOnMainThread(delegate
            {
                MatchIdLayout.IsVisible = currentStep == CreateAccountMatchWithCoparentStepEnum.MatchId;
                MatchCoParentEmailLayout.IsVisible = currentStep == CreateAccountMatchWithCoparentStepEnum.MatchEmail;
            });
        }

        private async void MatchCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // If SetMatched(true) was called before the ID popover closed, the user goes to
                // MatchAccountPage. Otherwise the step moves from MatchId to MatchEmail.
                if (_matched)
                {
                    MatchAccountPage matchAccountPage = new MatchAccountPage(true, true, false);
                    await PushPageAsync(matchAccountPage, false, false);
                }
                else
                    await UpdatePageStepAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Works like MatchCodePopup_Disappearing, but here no match leads from the MatchEmail step
        /// on to CoparentInfoPage.
        /// </summary>
        private async void EmailMatchPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if (_matched)
                {
                    MatchAccountPage matchAccountPage = new MatchAccountPage(true, true, false);
                    await PushPageAsync(matchAccountPage, false, false);
                }
                else
                    await UpdatePageStepAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void SetMatched(bool matched)
        {
            try
            {
                _matched = matched;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async void SignOut_Tapped(object sender, EventArgs e)
        {
            try
            {
                await _mainNavigationService.ExitApplicationAsync(true, false);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async void ButtonYes_ClickedAsync(object sender, EventArgs e)
        {
            switch (currentStep)
            {
                // MATCH ID
                case CreateAccountMatchWithCoparentStepEnum.MatchId:
                    EnterMatchIdPopover matchCodePopup = new EnterMatchIdPopover(true, this);
                    matchCodePopup.Disappearing += MatchCodePopup_Disappearing;
                    await ShowPopupPageAsync(matchCodePopup);
                    break;
                // MATCH WITH COPARENT EMAIL 
                case CreateAccountMatchWithCoparentStepEnum.MatchEmail:
                    EnterCoparentEmailPopover emailMatchPopup = new EnterCoparentEmailPopover(true, this);
                    emailMatchPopup.Disappearing += EmailMatchPopup_Disappearing;
                    await ShowPopupPageAsync(emailMatchPopup);
                    break;
            }
        }


        /// <summary>
        /// Advances without any match check, taking the same path as a popover closed without a
        /// match.
        /// </summary>
        async void LabelSkip_Tapped(object sender, EventArgs e)
        {
            await UpdatePageStepAsync();
        }

        async System.Threading.Tasks.Task UpdatePageStepAsync()
        {
            try
            {
                switch (currentStep)
                {
                    //MATCH ID STEP
                    case CreateAccountMatchWithCoparentStepEnum.MatchId:
                        currentStep = CreateAccountMatchWithCoparentStepEnum.MatchEmail;
                        break;
                    // MATCH BY COPARENT INFO SCREEN
                    case CreateAccountMatchWithCoparentStepEnum.MatchEmail:
                        CoparentInfoPage coparentInfoPage = new CoparentInfoPage();
                        // currentStep stays MatchEmail, so returning to this page still shows the
                        // email layout.
                        await PushPageAsync(coparentInfoPage, true, false);
                        break;
                }

                UpdateUI();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
