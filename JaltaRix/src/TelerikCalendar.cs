/*
 * Subclasses the Telerik RadCalendar control without adding members or changing construction.
 */
using Telerik.XamarinForms.Input;
namespace JaltaRix
{
    public class TelerikCalendar : RadCalendar
    {
        public TelerikCalendar()
        {
        }
    }
}
