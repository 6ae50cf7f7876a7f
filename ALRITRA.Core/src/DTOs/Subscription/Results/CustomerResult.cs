/*
 * Returns a customer ID and that customer's card headers.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.Payments;

namespace ALRITRA.Core.DTOs.Subscription.Results
{
    public class CustomerResult
    {
        public string CustomerID { get; set; }
        public List<CreditCardHeader> Cards { get; set; }
    }
}
