/*
 * Flat error log record with no validation attributes; every string starts null through default!,
 * and Timestamp is a DateTime with no offset, so its time zone depends on what the caller passes.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;

    public class CreateMoneyTransferPlaidErrorLogRequest
    {
        public string ErrorType { get; set; } = default!;

        public string ErrorCode { get; set; } = default!;

        public string ErrorMessage { get; set; } = default!;

        public string ExitStatus { get; set; } = default!;

        public string InstitutionId { get; set; } = default!;

        public string InstitutionName { get; set; } = default!;

        public string RequestId { get; set; } = default!;

        public string LinkSessionId { get; set; } = default!;

        public DateTime Timestamp { get; set; }
    }
}
