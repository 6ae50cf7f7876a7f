/*
 * A list row cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class AttachmentLibraryItemTemplate : ViewCell
  {
    public AttachmentLibraryItemTemplate()
    {
      // Creates the XAML-declared child views, so this call must come first.
      InitializeComponent();
    }
  }
}
