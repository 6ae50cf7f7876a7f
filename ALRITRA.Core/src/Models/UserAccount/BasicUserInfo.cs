/*
 * Holds a user's ID, optional case ID, premium flag and date format settings.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class BasicUserInfo
    {
        public int UserID { get; set; }
        public int? CaseID { get; set; }
        public bool IsPremium { get; set; }
        public int DateFormatID { get; private set; }        
        public string ShortDateFormat { get; set; }

        /* helper method */
        public void SetDateFormatID(int? nValue)
        {
            // SetDateFormatID is the only way to set DateFormatID; a null input falls back to 1,
            // so null gives 1 and 3 gives 3.
            if (!nValue.HasValue)
                this.DateFormatID = 1;
            else
                this.DateFormatID = nValue.Value;
        }        
    }
}
