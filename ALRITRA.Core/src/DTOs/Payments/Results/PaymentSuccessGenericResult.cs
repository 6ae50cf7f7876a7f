/*
 * Pairs a PaymentResult with the base request result, whose error type separates server failures
 * from Stripe failures.
 */
using ALRITRA.Core.Models.Payments;

namespace ALRITRA.Core.DTOs.Payments.Results
{
    public class PaymentSuccessGenericResult : BaseApiRequestResult<PaymentSuccessGenericResultError>
    {
        public PaymentResult PaymentResult { get; set; }
    }

    public enum PaymentSuccessGenericResultError
    {
        ServerError,
        StripeError
    }
}
