/*
 * Asks the version 1 ForgotPassword controller to handle a forgotten password, posting the email
 * address inside a ForgotPasswordParam with an empty action. Any exception is turned into a result
 * through ApiServiceExceptionHelper.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class ForgotPasswordApiService
    {
        private readonly BaseApiService _baseApiService;

        public ForgotPasswordApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult> SendForgotPasswordForEmailAsync(string emailAddress)
        {
            try
            {
                // The address is not validated, so an empty or null string is still posted.
                return await _baseApiService.PostAsync(APIVersion.V1, "ForgotPassword", string.Empty, new ForgotPasswordParam { Email = emailAddress });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }
    }
}
