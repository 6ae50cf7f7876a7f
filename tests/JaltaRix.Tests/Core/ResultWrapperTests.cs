using System.Collections.Generic;
using ALRITRA.Core.DTOs;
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
    }
}
