#pragma warning disable 1591
// XamlC finds the XAML of the class by this attribute, which XamlG now writes first in its output.
[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("JaltaRix.src.Rebrand.Xaml.Components.RoundedDetailsFrame.xaml", "src/Rebrand/Xaml/Components/RoundedDetailsFrame.xaml", typeof(global::JaltaRix.Rebrand.Xaml.Components.RoundedDetailsFrame))]

namespace JaltaRix.Rebrand.Xaml.Components {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Rebrand\\Xaml\\Components\\AccountablePayments\\RoundedDetailsFrame\\RoundedDetailsF" +
        "rame.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class RoundedDetailsFrame : global::Xamarin.Forms.ContentView {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        global::Xamarin.Forms.ContentView @this;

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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(RoundedDetailsFrame));
            this.@this = this.FindByName<global::Xamarin.Forms.ContentView>("this");
        }
    }
}
