/*
 * Wraps content in a pull-to-refresh control and reports each pull through RefreshEvent. The
 * bindable ShowRefreshButton flag defaults to true. When a pull starts, the spinner is stopped
 * before the event is raised. Callers can then turn it back on with SetViewIsRefreshing.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisconnectedView : ContentView
    {
        public static readonly BindableProperty ShowRefreshButtonProperty =
            BindableProperty.Create(
                propertyName: nameof(ShowRefreshButton),
                returnType: typeof(bool),
                declaringType: typeof(DisconnectedView),
                defaultValue: true,
                defaultBindingMode: BindingMode.OneWay);

        public bool ShowRefreshButton
        {
            get
            {
                return (bool)GetValue(ShowRefreshButtonProperty);
            }

            set
            {
                SetValue(ShowRefreshButtonProperty, value);
            }
        }

        public DisconnectedView()
        {
            InitializeComponent();
        }

        public event EventHandler RefreshEvent;

        private void RefreshViewControl_Refreshing(object sender, EventArgs e)
        {
            // Clearing the flag first stops the spinner immediately, so a handler that wants it
            // shown during work must call SetViewIsRefreshing(true) itself.
            SetViewIsRefreshing(false);
            // The event is skipped when no handler is subscribed. The original sender is passed
            // on, so handlers receive the refresh control, not this view.
            RefreshEvent?.Invoke(sender, e);
        }

        public void SetViewIsRefreshing(bool isRefreshing)
        {
            RefreshViewControl.IsRefreshing = isRefreshing;
        }
    }
}
