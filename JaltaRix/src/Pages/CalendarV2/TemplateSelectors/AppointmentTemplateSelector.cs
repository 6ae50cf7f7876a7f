/*
 * Picks one of five DataTemplates for an agenda appointment from its IsEditable, IsCanceled and
 * IsUnseen flags. The template properties are assigned before Xamarin.Forms calls OnSelectTemplate
 * for each item.
 */
using System;
using JaltaRix.Models.Calendar;
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2.TemplateSelectors
{
    public class AppointmentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MyAppointment { get; set; }

        public DataTemplate CoparentAppointment { get; set; }

        public DataTemplate MyCanceledAppointment { get; set; }

        public DataTemplate CoparentCanceledAppointment { get; set; }

        public DataTemplate UnseenAppointment { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var apt = item as AgendaAppointment;
                // Editable appointments only ever get the two My templates, even when IsUnseen is
                // set.
                if (apt.IsEditable)
                {
                    if (apt.IsCanceled)
                        return MyCanceledAppointment;
                    else
                        return MyAppointment;
                }
                else
                {
                    // IsUnseen is checked before IsCanceled, so an unseen canceled appointment
                    // gets UnseenAppointment.
                    if (apt.IsUnseen)
                        return UnseenAppointment;
                    else
                    {
                        if (apt.IsCanceled)
                            return CoparentCanceledAppointment;
                        else
                            return CoparentAppointment;
                    }
                }
            }
            catch (Exception e)
            {
                // A null item, or one that is not an AgendaAppointment, throws on the flag read.
                // The exception goes to RaygunHelper and no template is returned.
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
