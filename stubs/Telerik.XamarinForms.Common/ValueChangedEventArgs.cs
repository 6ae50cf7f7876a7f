// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Common), which no registry here serves.
// Written from the app's handlers: they read PreviousValue and NewValue (boxed dates) of a change.
using System;

namespace Telerik.XamarinForms.Common
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T previousValue, T newValue)
        {
            PreviousValue = previousValue;
            NewValue = newValue;
        }

        public T PreviousValue { get; }

        public T NewValue { get; }
    }
}
