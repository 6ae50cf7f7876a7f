/*
 * Chooses between two templates for an agenda appointment by IsEditable alone, without the
 * canceled and unseen checks of AppointmentTemplateSelector.
 */
using System;
using JaltaRix.Models.Calendar;
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2.TemplateSelectors
{
    public class DeletedAppointmentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MyAppointment { get; set; }

        public DataTemplate CoparentAppointment { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var appointment = item as AgendaAppointment;
                return appointment.IsEditable ? MyAppointment : CoparentAppointment;
            }
            catch (Exception e)
            {
                // A null or non-AgendaAppointment item lands here, is reported through
                // RaygunHelper and yields a null template.
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
