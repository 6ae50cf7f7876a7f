
/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UnseenRequestViewCell : ViewCell
{
    public UnseenRequestViewCell()
    {
        // Builds the XAML-declared views; named elements are null until this runs.
        InitializeComponent();
    }
}
