/*
 * Integer codes for the area of the app a record purchase covers, numbered 1 to 7, with General as
 * 5.
 */
namespace ALRITRA.Core.Models.Records
{
    public static class RecordPurchaseType
    {
        public const int Conversation = 1;
        public const int Calendar = 2;
        public const int Journal = 3;
        public const int Call = 4;
        public const int General = 5;
        public const int InfoLibrary = 6;
        public const int Payment = 7;
    }
}
