/*
 * A list cell whose layout comes from its paired XAML markup, which is compiled ahead of time
 * instead of parsed at runtime.
 */
using JaltaRix.Rebrand.Xaml;

using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace JaltaRix.Rebrand.Xaml.Templates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDownloadedAttachmentTemplate : ViewCell {
        
        public UserDownloadedAttachmentTemplate() {
            // Builds the views declared in the XAML, so the cell has content before the list
            // displays it.
            this.InitializeComponent();
        }
    }
}
