/*
 * Holds a single decimal, the available balance, for a balance lookup.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public class GetPlaidBalanceResponse
    {
        public decimal Available { get; set; }
    }
}
