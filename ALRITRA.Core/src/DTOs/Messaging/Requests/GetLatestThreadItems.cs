/*
 * Pairs a ThreadID with an ItemID.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetLatestThreadItems
    {
        public int ThreadID { get; set; }
        public int ItemID { get; set; }
    }
}
