/*
 * A bottom navigation bar that highlights the tab matching Selected and relays tab taps as public
 * events. The highlight is applied once, in an action the constructor queues on the main thread.
 * It restyles the Messages or Calls tab's background, icon and label. The three tap handlers each
 * re-raise their own event, passing the bar as the sender.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Communication.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomNavigationBar : ContentView {
        /// <summary>
        /// The default of Messages means a bar with no Selected value highlights Messages. TwoWay
        /// lets a value set here flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(propertyName: nameof(Selected),
            returnType: typeof(NavigationSelected),
            declaringType: typeof(BottomNavigationBar),
            defaultValue: NavigationSelected.Messages,
            defaultBindingMode: BindingMode.TwoWay);

        public BottomNavigationBar() {
            InitializeComponent();
            // Deferring this lets values assigned after construction, such as Selected from markup
            // or a binding, be read before the styling is applied.
            Device.BeginInvokeOnMainThread(() => {
                // Any value without a case here leaves every tab as the XAML styled it.
                switch (Selected) {
                    case NavigationSelected.Messages: {
                        MessagesTab.BackgroundColor = Color.FromHex("#d1d6e0");
                        MessagesIcon.Source = "messages_solid_black.png";
                        MessagesLabel.TextColor = Color.FromHex("#1e1e1e");
                        break;
                    }

                    case NavigationSelected.Calls: {
                        CallsTab.BackgroundColor = Color.FromHex("#d1d6e0");
                        CallsIcon.Source = "phone_and_video_black.png";
                        CallsLabel.TextColor = Color.FromHex("#1e1e1e");
                        break;
                    }
                }
            });
        }

        public NavigationSelected Selected {
            get => (NavigationSelected) GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        public event EventHandler MessagesTapped;
        public event EventHandler CallsTapped;
        public event EventHandler SettingsTapped;

        private void Messages_OnTap(object sender, EventArgs e) {
            // The sender is the bar itself, not the tapped element, so handlers tell tabs apart by
            // which event fired.
            MessagesTapped?.Invoke(this, e);
        }

        private void Calls_OnTap(object sender, EventArgs e) {
            CallsTapped?.Invoke(this, e);
        }

        private void Settings_OnTap(object sender, EventArgs e) {
            SettingsTapped?.Invoke(this, e);
        }
    }
}
