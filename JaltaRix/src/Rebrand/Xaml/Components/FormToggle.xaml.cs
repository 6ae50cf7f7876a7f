/*
 * A reusable view that wraps a toggle with a text label, exposing Text, FontSize and IsToggled as
 * bindable properties and raising its own Toggled event with the same ToggledEventArgs its handler
 * receives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormToggle : ContentView
    {
        /// <summary>
        /// All three properties default to two-way binding, so changes made in the control flow
        /// back to the bound source unless a binding sets its own mode.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(FormToggle));

        /// <summary>
        /// Declared as int with default 18, matching the int cast in the getter.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            propertyName: "FontSize",
            returnType: typeof(int),
            defaultValue: 18,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(FormToggle));

        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
            propertyName: "IsToggled",
            returnType: typeof(bool),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(FormToggle));

        #region Properties
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int FontSize
        {
            get => (int) GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public bool IsToggled
        {
            get => (bool) GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }
        #endregion

        /// <summary>
        /// Subscribers get only the event args, with no sender.
        /// </summary>
        public event Action<ToggledEventArgs> Toggled;

        public FormToggle()
        {
            // Builds the XAML-compiled content, so child controls exist only after this call.
            this.InitializeComponent();
        }

        private void ToggleSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            Toggled?.Invoke(e);
        }
    }
}
