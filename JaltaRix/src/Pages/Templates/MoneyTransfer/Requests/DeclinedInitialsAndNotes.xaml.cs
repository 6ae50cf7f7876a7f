/*
 * Code-behind for a XAML-defined StackLayout with compiled XAML; its only code is a constructor
 * that loads the markup, so its layout and bindings live in the matching XAML file.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using JaltaRix.Helpers;
using JaltaRix.Models;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Services;
using ALRITRA.Core;
using ALRITRA.Core.DTOs.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeclinedInitialsAndNotes : StackLayout
    {
        public DeclinedInitialsAndNotes()
        {
            // Builds the child views declared in the XAML and assigns any named element fields, so
            // those fields stay null until this call returns.
            InitializeComponent();
        }
    }
}
