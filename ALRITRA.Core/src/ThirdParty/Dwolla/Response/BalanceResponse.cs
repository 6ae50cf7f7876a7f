/*
 * Balance body with a Money amount, status text, and a LastUpdated that stays null when absent.
 */
using System;

namespace ALRITRA.Core.ThirdParty.Dwolla.Response
{
    public class BalanceResponse : BaseResponse
    {
        public Money Balance { get; set; }

        public DateTime? LastUpdated { get; set; }

        public string Status { get; set; }
    }
}
