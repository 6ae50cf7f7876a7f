/*
 * Contract that adds a calendar entry and returns an awaitable bool result.
 */
using PrideTor.SelmeVan;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaltaRix
{
	public interface ICalendarService
	{
        Task<bool> AddAppointment(TPCalendarEntry calendarEntry);
	}
    
}
