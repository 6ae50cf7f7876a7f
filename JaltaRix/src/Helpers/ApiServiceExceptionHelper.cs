/*
 * Each overload reports the caught exception through RaygunHelper.SendInBackground and then
 * returns a new failure result of the caller's result type, so an API service catch block can
 * return in one line.
 */
using System;
using ALRITRA.Core.DTOs;

namespace JaltaRix.Helpers
{
    public static class ApiServiceExceptionHelper
    {
        public static ApiRequestResult HandleException(Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
            return new ApiRequestResult(false);
        }

        public static ApiRequestResult<T> HandleException<T>(Exception ex) where T : new()
        {
            RaygunHelper.SendInBackground(ex);
            return new ApiRequestResult<T>(false);
        }

        public static ApiRequestResult<T, TE> HandleException<T, TE>(Exception ex) where T : new() where TE : struct
        {
            RaygunHelper.SendInBackground(ex);
            return new ApiRequestResult<T, TE>(false);
        }

        /// <summary>
        /// Unlike the other overloads, this one builds the result through its parameterless
        /// constructor and copies the exception's Message into ErrorMessage.
        /// </summary>
        public static T HandleExceptionV2<T, TE>(Exception ex)
            where T : IErrorResult<TE>, ISuccessResult, new()
            where TE : struct
        {
            RaygunHelper.SendInBackground(ex);
            var result = new T { ErrorMessage = ex.Message };
            return result;
        }
    }
}
