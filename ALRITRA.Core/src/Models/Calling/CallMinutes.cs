/*
 * Holds a user's call-minute balance as one integer per row.
 */
namespace ALRITRA.Core.Models.Calling
{
    public class CallMinutes
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int Balance { get; set; }
    }
}
