/*
 * Integer codes, not an enum, for the kind of record purchase held; NONE is 1, not 0.
 */
namespace ALRITRA.Core.Models.Records
{
    public static class HasRecordPurchaseType
    {
        public const int NONE = 1;
        public const int ONEDAY_BY_PRINT = 2;
        public const int ONEDAY_BY_PURCHASE = 3;
        public const int UNLIMITED = 4;
        public const int UNLIMITED_PREMIUM_MEMBERSHIP = 5;
    }
}
