/*
 * Supplies fixed string keys under which money transfer data is cached; every key is static, so
 * callers read them without creating an instance.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class CacheKeys
    {
        public static readonly string DwollaApiToken = "_DwollaApiToken";
        public static readonly string MoneyTransferItems = "_MoneyTransferItems";
        public static readonly string MoneyTransferFailureCodes = "_MoneyTransferFailureCodes";
        public static readonly string PlaidValidationKeys = "_PlaidValidationKeys";
        public CacheKeys() { }
    }
}
