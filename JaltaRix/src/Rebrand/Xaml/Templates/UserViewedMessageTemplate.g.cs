namespace JaltaRix.Rebrand.Xaml.Templates {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class UserViewedMessageTemplate : global::Xamarin.Forms.ViewCell {
        
        public UserViewedMessageTemplate() {
            this.InitializeComponent();
        }
    }
}
