/*
 * A ViewCell whose content comes from its paired XAML markup, compiled at build time and loaded in
 * the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.PririLio.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeftAttachmentViewTemplate : ViewCell
	{
		public LeftAttachmentViewTemplate ()
		{
			InitializeComponent ();
		}

		void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{

		}
	}
}
