/*
 * Wraps PrimaryRadioButton so a Text property drives its Content, and re-raises each check change
 * with this control as the sender.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// The brand's radio button with a text caption; RadioButtonCheckChanged passes on CheckedChanged.
    /// </summary>
    public class FormRadioButton : PrimaryRadioButton
    {
        /// <summary>
        /// Setting Text copies the new string into Content. The default empty value raises no
        /// change, so Content stays unset until Text is first assigned.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(FormRadioButton),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((FormRadioButton)bindable).Content = newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event EventHandler<CheckedChangedEventArgs> RadioButtonCheckChanged;

        public FormRadioButton()
        {
            FontSize = 16;
            this.SetDynamicResource(TextColorProperty, "NeutralsCharcoal");
            CheckedChanged += (sender, e) => RadioButtonCheckChanged?.Invoke(this, e);
        }
    }
}
