/*
 * A Xamarin.Forms StackLayout whose child views are declared in its paired XAML, compiled at build
 * time.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using JaltaRix.Models.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class CanceledName : StackLayout 
	{
		
		public CanceledName ()
		{
			// Builds the XAML-declared children; skipping this call leaves the layout empty.
			InitializeComponent ();
		}
	}
}
