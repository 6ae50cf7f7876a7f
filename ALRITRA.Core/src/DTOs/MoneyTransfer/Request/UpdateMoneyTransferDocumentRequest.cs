/*
 * Builds an update for a stored customer document from a third-party document response, and checks
 * whether a stored document already matches it.
 */
using System;
using ALRITRA.Core.DTO.Dwolla.Response;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferDocumentRequest : CreateMoneyTransferCustomerDocumentRequest
    {
        public int Id { get; set; }

        /// <summary>
        /// The new keyword hides the base LastUpdatedWhen with a getter fixed to the UTC time of
        /// construction; code that sees this object as the base type reads the base property
        /// instead.
        /// </summary>
        public new DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;

        public UpdateMoneyTransferDocumentRequest(GetDwollaDocumentResponse dwollaDocument) : base (dwollaDocument)
        {
        }

        /// <summary>
        /// Compares Type, Status, FailureReason and AllFailureReasons, each with its own type's ==
        /// operator, and returns true only when all four match.
        /// </summary>
        public bool IsEqual(GetMoneyTransferCustomerDocumentResponse document)
        {
            return Type == document.Type &&
                   Status == document.Status &&
                   FailureReason == document.FailureReason &&
                   AllFailureReasons == document.AllFailureReasons;
        }
    }
}
