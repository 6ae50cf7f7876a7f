/*
 * Holds the state a calling-consent page binds to: a video toggle, the CallingSettingsPage it sits
 * under, a TermsOfService model and an ApiRequestResult wrapping one, each set through
 * SetProperty.
 */
using JaltaRix.Rebrand.Pages.Account;

using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.TermsOfService;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication
{
    public class CallingConsentPageViewModel : BasePageViewModel
    {
        private bool _toggleVideo;
        private CallingSettingsPage _parentPage;
        private TermsOfService _tos;
        private ApiRequestResult<TermsOfService> _response;

        /// <summary>
        /// Leaves every field at its default, so ToggleVideo is false and the page, terms and
        /// response stay null until a caller assigns them.
        /// </summary>
        public CallingConsentPageViewModel()
        {
        }

        public bool ToggleVideo
        {
            get => _toggleVideo;
            set => SetProperty(ref _toggleVideo, value);
        }

        public CallingSettingsPage ParentPage
        {
            get => _parentPage;
            set => SetProperty(ref _parentPage, value);
        }

        public TermsOfService Tos
        {
            get => _tos;
            set => SetProperty(ref _tos, value);
        }

        public ApiRequestResult<TermsOfService> Response
        {
            get => _response;
            set => SetProperty(ref _response, value);
        }

    }
}
