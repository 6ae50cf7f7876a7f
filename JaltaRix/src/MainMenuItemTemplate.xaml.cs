using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuItemTemplate : ViewCell
    {
        public MainMenuItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // BindingContext must be a MenuOption by the time the cell appears; any other type
            // throws on this cast, and null makes the next line throw.
            var menuOption = (MenuOption)BindingContext;

            // Without a custom icon nothing changes, so the glyph label from the template stays
            // visible.
            if (!string.IsNullOrEmpty(menuOption.CustomIcon))
            {
                // If there's a custom Icon, the custom icon is shown and the text icon is hidden
                CustomIcon.IsVisible = true;
                CustomIcon.Source = menuOption.CustomIcon;
                GrialKitIcon.IsVisible = false;
            }
        }
    }
}
