/*
 * Declares one async action that dials a phone number given as a string.
 */
using System.Threading.Tasks;
namespace JaltaRix
{
    public interface ICallService
    {
        Task CallNumber(string phoneNumber);
    }
}
