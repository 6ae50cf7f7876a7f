/*
 * Gives the route a money transfer screen takes; ExceptionError is zero, so an unset value reads
 * as an error.
 */
namespace JaltaRix.Models.MoneyTransfer;

public enum MoneyTransferUiPath
{
    ExceptionError = 0,
    NoConnection,
    MissingAccountInfo,
    MissingCustomerInfo,
    NoCustomer,
    MfaDisabled,
    CustomerSolState,
    MissingTransferData,
    MissingFundingSourceData,
    MissingCoparentCustomerInfo,
    Success
}
