/*
 * Kinds of one-off payment, numbered from 0 with Subpoena first.
 */
namespace ALRITRA.Core.Models.Payments
{
    public enum SingleAdhocPaymentType
    {
        Subpoena = 0,
        PdfRecord = 1,
        CallingMinutes = 2,
        SmsFunds = 3
    }
}
