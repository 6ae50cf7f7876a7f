/*
 * Micro-deposit status with Failure details. Created is non-nullable, so a missing value gives
 * DateTime.MinValue.
 */
using System;
using ALRITRA.Core.ThirdParty.Dwolla.Models;

namespace ALRITRA.Core.ThirdParty.Dwolla.Response
{
    public class MicroDepositsResponse : BaseResponse
    {
        public DateTime Created { get; set; }
        public string Status { get; set; }
        public Failure Failure { get; set; }
    }
}
