using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendRecordPremiumBulletpointView : ContentView
    {
        /// <summary>
        /// Defaults to an empty string, so a row given no text starts out treated as empty.
        /// </summary>
        public static readonly BindableProperty BulletpointTextProperty = BindableProperty.Create("BulletpointText",
                                                                                                  typeof(string),
                                                                                                  typeof(SendRecordPremiumBulletpointView),
                                                                                                  string.Empty,
                                                                                                  defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The badge stays hidden unless a caller sets this to true.
        /// </summary>
        public static readonly BindableProperty ShowPremiumBadgeProperty = BindableProperty.Create("ShowPremiumBadge",
                                                                                                   typeof(bool),
                                                                                                   typeof(SendRecordPremiumBulletpointView),
                                                                                                   false,
                                                                                                   defaultBindingMode: BindingMode.TwoWay);

        public string BulletpointText
        {
            get { return (string)GetValue(BulletpointTextProperty); }
            set { SetValue(BulletpointTextProperty, value); }
        }

        public bool ShowPremiumBadge
        {
            get { return (bool)GetValue(ShowPremiumBadgeProperty); }
            set { SetValue(ShowPremiumBadgeProperty, value); }
        }

        public SendRecordPremiumBulletpointView()
        {
            InitializeComponent();

            // Deferred to the main-thread queue so the check runs after the caller has had a
            // chance to set BulletpointText; read inside the constructor, it would still hold the
            // empty default.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Evaluated once: null or empty text hides the whole row, and later changes to
                // BulletpointText do not re-run this line.
                IsVisible = !string.IsNullOrEmpty(BulletpointText);
            });
        }
    }
}
