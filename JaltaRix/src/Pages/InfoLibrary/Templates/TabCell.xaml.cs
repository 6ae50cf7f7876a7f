/*
 * Tab cell whose options gesture sends the bound InfoLibraryTab through MessagingCenter as
 * "OpenOptionsForTab", with Application.Current as sender, so any subscriber receives it.
 */
using System;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabCell : ViewCell
    {
        public TabCell()
        {
            InitializeComponent();
        }

        private void OptionsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A non-null BindingContext of another type makes this cast throw.
            var tab = (InfoLibraryTab)BindingContext;

            MessagingCenter.Send(Application.Current, "OpenOptionsForTab", tab);
        }
    }
}
