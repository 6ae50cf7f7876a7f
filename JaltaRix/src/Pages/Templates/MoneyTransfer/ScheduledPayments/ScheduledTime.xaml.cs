/*
 * Code-behind for a StackLayout whose content is declared in compiled XAML and built when an
 * instance is constructed.
 */
using System.Diagnostics.CodeAnalysis;

using JaltaRix.Models.MoneyTransfer;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledTime : StackLayout
    {
        #region Constructor
        public ScheduledTime()
        {
            // Builds the children declared in the paired XAML; any named elements stay null until
            // this call runs.
            InitializeComponent();
        }
        #endregion
    }
}
