using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    // Members of the control: RoundedDetailsFrame.xaml.g.cs (left out of the build) held them beside its generated code.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundedDetailsFrame : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(RoundedDetailsFrame), string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public string Title {
            get {
                return ((string)(this.GetValue(RoundedDetailsFrame.TitleProperty)));
            }
            set {
                this.SetValue(RoundedDetailsFrame.TitleProperty, value);
            }
        }
        public static readonly BindableProperty LineItemTextProperty = BindableProperty.Create("LineItemText", typeof(string), typeof(RoundedDetailsFrame), string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public string LineItemText {
            get {
                return ((string)(this.GetValue(RoundedDetailsFrame.LineItemTextProperty)));
            }
            set {
                this.SetValue(RoundedDetailsFrame.LineItemTextProperty, value);
            }
        }

        public static readonly BindableProperty FrameHeightProperty = BindableProperty.Create("FrameHeight", typeof(int), typeof(RoundedDetailsFrame), 80, defaultBindingMode: BindingMode.TwoWay);
        public int FrameHeight {
            get {
                return ((int)(this.GetValue(RoundedDetailsFrame.FrameHeightProperty)));
            }
            set {
                this.SetValue(RoundedDetailsFrame.FrameHeightProperty, value);
            }
        }
        
        public static readonly BindableProperty EllipsisMarginProperty = BindableProperty.Create("EllipsisMargin", typeof(Thickness), typeof(RoundedDetailsFrame), new Thickness(0), defaultBindingMode: BindingMode.TwoWay);
        public Thickness EllipsisMargin {
            get {
                return ((Thickness)(this.GetValue(RoundedDetailsFrame.EllipsisMarginProperty)));
            }
            set {
                this.SetValue(RoundedDetailsFrame.EllipsisMarginProperty, value);
            }
        }

        public event System.Action OnTapped;

        public RoundedDetailsFrame() {
            this.InitializeComponent();
        }

        private void SVGIconButton_SVGIconClickedEvent(object sender, System.EventArgs e)
        {
            try
            {
                OnTapped?.Invoke();
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
