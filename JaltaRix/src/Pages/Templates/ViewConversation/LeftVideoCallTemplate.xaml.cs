/*
 * A Xamarin.Forms list cell whose layout is built from its compiled XAML.
 */
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftVideoCallTemplate : ViewCell
    {
        public LeftVideoCallTemplate()
        {
            // Creates the child views declared in the XAML.
            InitializeComponent();
        }
    }
}
