namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferOutOfBoundType
    {
        /// <summary>
        /// Members start at 1; zero is not a valid direction for an out-of-bound transfer.
        /// </summary>
        ClawbackTransferAmountFromReceiverToSendersNegativeBalance = 1,
        ClabackTransferAmountFromSenderToSendersNegativeBalance = 2,
        BalanceToBankAccount = 3 // Send money back to recipients linked bank account from negative balance
    }
}
