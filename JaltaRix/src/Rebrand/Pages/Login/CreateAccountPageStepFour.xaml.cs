/*
 * Shows the signed-in user's unmatched co-parent and child details from the sign-up API and links
 * to the pages for editing them, inviting the co-parent, entering a match ID, viewing account
 * details or signing out. Construction calls InitPage, which starts a fire-and-forget load: it
 * shows a spinner, fetches the info, stores it and writes the labels on the main thread. The match
 * code from that load enables the invite button, and the stored result goes to both edit pages.
 * The page passes itself to EnterMatchIdPage, and SetMatched sets the flag that is checked when
 * that page disappears.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Signup.Results;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Interfaces;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateAccountPageStepFour : BasePage, IMatchInterruptPage
    {
        /// <summary>
        /// Starts false and changes only through SetMatched, so the match account page is pushed
        /// only if the flag was set to true.
        /// </summary>
        bool _matched;

        /// <summary>
        /// Stays null until a load returns a non-null result, so the invite button does nothing
        /// before then.
        /// </summary>
        string _matchId;
        /// <summary>
        /// Null if the fetch failed, returned no value or has not finished yet. It is passed
        /// unchanged to the edit pages.
        /// </summary>
        GetUnmatchedAccountInfoResult _unmatchedResults;

        private readonly SignUpApiService _signUpApiService;

        public CreateAccountPageStepFour() : base(true, true, false, false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            // Runs after InitializeComponent so that the labels exist when the loaded values are
            // written.
            InitPage();
        }

        protected override void InitPage()
        {
            UpdateUIAsync();
        }

        async void UpdateUIAsync()
        {
            ShowPopupLoadingSpinner("");

            var results = await GetUnmatchedAccountInfo();
            // PreloadMatchInformation returns at once when Value is null. The labels and _matchId
            // then stay unset.
            _unmatchedResults = results.Value;

            // set the current page values
            PreloadMatchInformation(results.Value);

            // The label writes are only queued on the main thread, so the spinner can close before
            // they appear.
            ClearPopupLoadingSpinner();
        }

        async Task<ALRITRA.Core.DTOs.ApiRequestResult<GetUnmatchedAccountInfoResult, ALRITRA.Core.DTOs.Signup.Results.GetUnmatchedAccountInfoError>> GetUnmatchedAccountInfo()
        {
            try
            {
                return await _signUpApiService.GetUnmatchedAccountInfoAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                // Exceptions are reported and turned into an unsuccessful result, so UpdateUIAsync
                // carries on instead of failing.
                return new ALRITRA.Core.DTOs.ApiRequestResult<GetUnmatchedAccountInfoResult, ALRITRA.Core.DTOs.Signup.Results.GetUnmatchedAccountInfoError>(false);
            }
        }

        void PreloadMatchInformation(GetUnmatchedAccountInfoResult results)
        {
            try
            {
                if (results == null)
                    return;

                // _matchId is assigned inside the callback together with the labels, so the invite
                // button works only after this callback runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _matchId = results.MatchCode;
                    LabelCoparentName.Text = results.CoparentFirstName + " " + results.CoparentLastName;
                    LabelChildName.Text = results.ChildFirstName;
                    // Formatted with the current culture's short date pattern.
                    LabelChildBirthdate.Text = results.ChildBirthdate.ToShortDateString();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void SignOut_Tapped(object sender, EventArgs e)
        {
            try
            {
                await _mainNavigationService.ExitApplicationAsync(true, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void ViewAccountDetails_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new MatchAccountPage(false, false, false), true, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void ButtonInviteCoparent_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_matchId))
                {
                    await PushPageAsync(new InviteCoparentPage(_matchId, true), false, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        async void ButtonEnterMatchId_Clicked(object sender, EventArgs e)
        {
            try
            {
                var matchIdPage = new EnterMatchIdPage(true, this);
                // Subscribed before the push so the handler sees the page close, whether or not a
                // match ID was submitted.
                matchIdPage.Disappearing += MatchIdPage_Disappearing;
                await PushPageAsync(matchIdPage, false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetMatched(bool matched)
        {
            _matched = matched;
        }

        async void MatchIdPage_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // if they just submitted a successful match id then go to the match page
                if (_matched)
                {
                    // Runs on every disappearance of the match-ID page while _matched is true.
                    await PushPageAsync(new MatchAccountPage(true, true, false), true, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void EditChildInfoIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new ChildInfoPage(_unmatchedResults, true), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void EditCoparentInfoIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new CoparentInfoPage(_unmatchedResults, true), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
