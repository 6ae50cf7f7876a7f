/*
 * Builds layered result objects for API calls: a Success flag at the root, then an error code of
 * any value type with a message, then a form whose code is an int, then variants that carry a
 * typed Value. Every constructor only copies its arguments into properties. Anything not passed
 * keeps its default: false, the code type's zero, a null message and default(TValue).
 */
namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// Success stays false until it is set, including after the parameterless constructor.
    /// </summary>
    public class BaseApiRequestResult : ISuccessResult
    {
        public bool Success { get; set; }

        public BaseApiRequestResult()
        {

        }
    }

    /// <summary>
    /// The struct constraint keeps ErrorCode a value type, so it is never null and is zero when not
    /// passed.
    /// </summary>
    public class BaseApiRequestResult<TErrorCode> : BaseApiRequestResult, IErrorResult<TErrorCode>
        where TErrorCode: struct
    {
        

        public TErrorCode ErrorCode { get; set; }

        public string ErrorMessage { get; set; }


        public BaseApiRequestResult() : base()
        {
            
        }
        public BaseApiRequestResult(bool success) : base()
        {
            Success = success;
        }

        /// <summary>
        /// The two-argument overloads below leave whichever of ErrorCode or ErrorMessage they omit
        /// at its default.
        /// </summary>
        public BaseApiRequestResult(bool success, TErrorCode errorCode, string errorMessage) 
        {
            Success = success;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
        public BaseApiRequestResult(bool success, TErrorCode errorCode)
        {
            Success = success;
            ErrorCode = errorCode;
        }

        public BaseApiRequestResult(bool success, string errorMessage)
        {
            Success = success;
            ErrorMessage = errorMessage;
        }
    }

    /// <summary>
    /// Fixes the code type to int and adds IApiResult.
    /// </summary>
    public class ApiRequestResult : BaseApiRequestResult<int>, IApiResult
    {
        public ApiRequestResult() : base() { }

        public ApiRequestResult(bool success) : base(success) { }

        public ApiRequestResult(bool success, int errorCode, string errorMessage) : base(success, errorCode, errorMessage) { }
        public ApiRequestResult(bool success, int errorCode) : base(success, errorCode) { }

        public ApiRequestResult(bool success, string errorMessage) : base(success, errorMessage) { }
    }

    /// <summary>
    /// Overloads without a value argument leave Value at default(TValue), which is null for
    /// reference types.
    /// </summary>
    public class ApiRequestResult<TValue> : ApiRequestResult, IValueResult<TValue>
    {
        
        public TValue Value { get; set; }

        public ApiRequestResult() : base()
        {

        }
        public ApiRequestResult(TValue value, bool success) : base(success)
        {
            Value = value;
        }

        public ApiRequestResult(TValue value, bool success, int errorCode) : base(success, errorCode)
        {
            Value = value;
        }

        public ApiRequestResult(TValue value, bool success, int errorCode, string errorMessage) : base(success, errorCode, errorMessage)
        {
            Value = value;
        }


        public ApiRequestResult(bool success) : base(success) { }

        public ApiRequestResult(bool success, int errorCode, string errorMessage) : base(success, errorCode, errorMessage) { }
        public ApiRequestResult(bool success, int errorCode) : base(success, errorCode) { }

        public ApiRequestResult(bool success, string errorMessage) : base(success, errorMessage) { }
    }

    /// <summary>
    /// Derives from BaseApiRequestResult&lt;TErrorCode&gt;, not from ApiRequestResult. It therefore
    /// allows any value-type code but does not implement IApiResult.
    /// </summary>
    public class ApiRequestResult<TValue, TErrorCode> : BaseApiRequestResult<TErrorCode>, IValueResult<TValue>
        where TErrorCode : struct
    {

        public TValue Value { get; set; }

        public ApiRequestResult() : base()
        {
            
        }
        public ApiRequestResult(TValue value, bool success) : base(success)
        {
            Value = value;
        }

        public ApiRequestResult(TValue value, bool success, TErrorCode errorCode) : base(success, errorCode)
        {
            Value = value;
        }

        public ApiRequestResult(TValue value, bool success, TErrorCode errorCode, string errorMessage) : base(success, errorCode, errorMessage)
        {
            Value = value;
        }


        public ApiRequestResult(bool success) : base(success) { }

        public ApiRequestResult(bool success, TErrorCode errorCode, string errorMessage) : base(success, errorCode, errorMessage) { }
        public ApiRequestResult(bool success, TErrorCode errorCode) : base(success, errorCode) { }

        public ApiRequestResult(bool success, string errorMessage) : base(success, errorMessage) { }
    }




    /// <summary>
    /// DO NOT Extend this class legacy use only
    /// </summary>
    public class BaseApiResult
    {
        /// <summary>
        /// Has the same three fields as the int-coded result, but no constructors and none of the
        /// result interfaces.
        /// </summary>
        public bool Success { get; set; }
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }

}
