/*
 * Contracts for a client of the Dwolla API and for responses that embed lists of results. Each
 * call returns a RestResponse typed by what it expects; GET, POST and the auth-token POST require
 * the response type to implement IDwollaResponse, while delete and document upload return
 * EmptyResponse.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public interface IDwollaClient
    {
        string ApiBaseAddress { get; }
        string AuthBaseAddress { get; }

        Task<RestResponse<TRes>> GetAsync<TRes>(Uri uri, Headers headers)
            where TRes : IDwollaResponse;
        Task<RestResponse<TRes>> PostAsync<TReq, TRes>(Uri uri, TReq content, Headers headers)
            where TRes : IDwollaResponse;
        Task<RestResponse<EmptyResponse>> DeleteAsync<TReq>(Uri uri, TReq content, Headers headers);
        Task<RestResponse<EmptyResponse>> UploadAsync(Uri uri, UploadCustomerDocumentRequest content, Headers headers);
        /// <summary>
        /// Takes no Headers, unlike the other calls, and sends an AppTokenRequest to the given
        /// address.
        /// </summary>
        Task<RestResponse<TRes>> PostAuthAsync<TRes>(Uri uri, AppTokenRequest content)
            where TRes : IDwollaResponse;
    }

    public interface IEmbeddedResponse<T>
    {
        IEmbed<T> Embedded { get; set; }
    }

    /// <summary>
    /// Errors sits beside Results so a response can carry both a result list and errors.
    /// </summary>
    public interface IEmbed<T>
    {
        List<Error> Errors { get; set; }

        List<T> Results();
    }
}
