using System.Collections.Generic;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Login.Results;
using ALRITRA.Core.DTOs.Token.Results;
using Newtonsoft.Json;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class ResultWrapperTests
    {
        [Fact]
        public void ApiBody_BindsIntoTypedResult_ReadThroughItsInterfaces()
        {
            // The app's client turns a response body into the result type this way.
            var result = JsonConvert.DeserializeObject<ApiRequestResult<List<int>, RefreshTokenResultError>>(
                "{\"Success\":false,\"ErrorCode\":1,\"ErrorMessage\":\"expired\",\"Value\":[4,5]}");

            Assert.False(((ISuccessResult)result).Success);
            IErrorResult<RefreshTokenResultError> error = result;
            Assert.Equal(RefreshTokenResultError.Invalid, error.ErrorCode);
            Assert.Equal("expired", error.ErrorMessage);
            Assert.Equal(new List<int> { 4, 5 }, ((IValueResult<List<int>>)result).Value);

            IApiResult plain = JsonConvert.DeserializeObject<ApiRequestResult>("{\"Success\":true}");
            Assert.True(plain.Success);
            Assert.Equal(0, plain.ErrorCode);
            Assert.Null(plain.ErrorMessage);
        }

        [Fact]
        public void LoginResult_BuildsSuccessMfaAndErrorResults()
        {
            var token = new AuthTokenWrapper();
            var ok = new LoginResult(token, "cookie");
            Assert.True(ok.Success);
            Assert.Same(token, ok.AuthToken);
            Assert.Equal("cookie", ok.MfaCookie);

            var mfa = new LoginResult(77);
            Assert.False(mfa.Success);
            Assert.Equal(LoginResultError.MfaSmsRequired, mfa.ErrorCode);
            Assert.Equal(77, mfa.LoginLogId);
            Assert.False(string.IsNullOrEmpty(mfa.ErrorMessage));

            var failed = new LoginResult(LoginResultError.MfaSmsRequired, "nope");
            Assert.Equal((false, "nope"), (failed.Success, failed.ErrorMessage));
        }
    }
}
