/*
 * Optional thread; a null ThreadID is distinct from thread 0.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class NewSessionParam
    {
        public int? ThreadID { get; set; }
    }
}
