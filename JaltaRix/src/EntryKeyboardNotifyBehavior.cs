using System;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Tells the app when the entry it is attached to gains or loses focus, that is when the soft
    /// keyboard comes up or goes away: it sends "SetEntryFocused" with true or false, which the
    /// main navigation page listens for.
    /// </summary>
    public class EntryKeyboardNotifyBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.Focused += Entry_Focused;
            entry.Unfocused += Entry_Unfocused;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Focused -= Entry_Focused;
            entry.Unfocused -= Entry_Unfocused;
            base.OnDetachingFrom(entry);
        }

        void Entry_Focused(object sender, FocusEventArgs e)
        {
            MessagingCenter.Send(Application.Current, "SetEntryFocused", true);
        }

        void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            MessagingCenter.Send(Application.Current, "SetEntryFocused", false);
        }
    }
}
