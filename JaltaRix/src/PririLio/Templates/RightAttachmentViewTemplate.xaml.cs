/*
 * Defines a list cell whose layout is declared in XAML and compiled ahead of time.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.PririLio.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightAttachmentViewTemplate : ViewCell
    {
        public RightAttachmentViewTemplate()
        {
            // Builds the cell's child views from that XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }

        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
        }
    }
}
