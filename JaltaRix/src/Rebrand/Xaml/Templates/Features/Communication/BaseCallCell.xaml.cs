/*
 * A base row view for a call list. The constructor queues fixed layout settings onto the main
 * thread. The class then exposes bindable properties for a call record: the caller's names, the
 * call type and date as strings, and flags for outgoing, missed and message-thread state as
 * booleans. Every property defaults to two-way binding, and each string property defaults to its
 * own property name.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    public class BaseCallCell : ContentView
    {
        public BaseCallCell()
        {
            // The layout values are posted to the main thread rather than set directly. The action
            // may therefore run after derived constructors or XAML have set these same properties,
            // and it would then overwrite them.
            Device.BeginInvokeOnMainThread(() =>
            {
                // With both the requested and minimum height at 72, the row is held at that height
                // unless a layout overrides it.
                HeightRequest = 72;
                MinimumHeightRequest = 72;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                VerticalOptions = LayoutOptions.CenterAndExpand;
                Padding = new Thickness(0);
                Margin = new Thickness(0);
            });
        }

        /// <summary>
        /// If nothing is bound, the default makes the cell show the literal text "CallerName".
        /// Two-way binding means edits made through the view are pushed back to the source object.
        /// </summary>
        public static readonly BindableProperty CallerNameProperty = BindableProperty.Create(
            propertyName: nameof(CallerName),
            returnType: typeof(string),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: "CallerName"
        );

        /// <summary>
        /// This wrapper reads and writes through the bindable store, so bindings and styles see the
        /// same value as code using the property.
        /// </summary>
        public string CallerName
        {
            set => SetValue(CallerNameProperty, value);
            get => (string)GetValue(CallerNameProperty);
        }

        public static readonly BindableProperty FirstNameProperty = BindableProperty.Create(
            propertyName: nameof(FirstName),
            returnType: typeof(string),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: "FirstName"
        );

        public string FirstName
        {
            set => SetValue(FirstNameProperty, value);
            get => (string)GetValue(FirstNameProperty);
        }

        public static readonly BindableProperty LastNameProperty = BindableProperty.Create(
            propertyName: nameof(LastName),
            returnType: typeof(string),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: "LastName"
        );

        public string LastName
        {
            set => SetValue(LastNameProperty, value);
            get => (string)GetValue(LastNameProperty);
        }

        /// <summary>
        /// Each field is paired with its wrapper by the name string from nameof, not by where it
        /// sits in the file. The IsMissedCall wrapper reads a field declared below it, which works
        /// because wrappers only run after all static fields exist.
        /// </summary>
        public static readonly BindableProperty IsOutgoingProperty = BindableProperty.Create(
            propertyName: nameof(IsOutgoing),
            returnType: typeof(bool),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: false
        );

        public bool IsMissedCall
        {
            set => SetValue(IsMissedCallProperty, value);
            get => (bool)GetValue(IsMissedCallProperty);
        }

        public static readonly BindableProperty IsMissedCallProperty = BindableProperty.Create(
            propertyName: nameof(IsMissedCall),
            returnType: typeof(bool),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: false
        );

        public bool IsOutgoing
        {
            set => SetValue(IsOutgoingProperty, value);
            get => (bool)GetValue(IsOutgoingProperty);
        }

        /// <summary>
        /// Like the other string properties, this defaults to its own name, "CallType", when unset.
        /// </summary>
        public static readonly BindableProperty CallTypeProperty = BindableProperty.Create(
            propertyName: nameof(CallType),
            returnType: typeof(string),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: "CallType"
        );

        public string CallType
        {
            set => SetValue(CallTypeProperty, value);
            get => (string)GetValue(CallTypeProperty);
        }

        /// <summary>
        /// The date is kept as a string, so any formatting has to happen before the value reaches
        /// the cell.
        /// </summary>
        public static readonly BindableProperty CallDateProperty = BindableProperty.Create(
            propertyName: nameof(CallDate),
            returnType: typeof(string),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: "CallDate"
        );

        public string CallDate
        {
            set => SetValue(CallDateProperty, value);
            get => (string)GetValue(CallDateProperty);
        }

        public static readonly BindableProperty HasMessageThreadProperty = BindableProperty.Create(
            propertyName: nameof(HasMessageThread),
            returnType: typeof(bool),
            declaringType: typeof(BaseCallCell),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: false
        );

        /// <summary>
        /// This defaults to false, like the other boolean flags, so a row shows no message thread
        /// unless bound.
        /// </summary>
        public bool HasMessageThread
        {
            set => SetValue(HasMessageThreadProperty, value);
            get => (bool)GetValue(HasMessageThreadProperty);
        }
    }
}
