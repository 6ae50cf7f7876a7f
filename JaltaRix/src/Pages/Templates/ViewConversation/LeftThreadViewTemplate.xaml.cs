/*
 * Defines a list cell whose layout comes from its paired XAML, compiled at build time.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftThreadViewTemplate : ViewCell {
        /// <summary>
        /// InitializeComponent builds the XAML-declared views; without it the cell shows no
        /// content.
        /// </summary>
        public LeftThreadViewTemplate() { InitializeComponent(); }
    }
}
