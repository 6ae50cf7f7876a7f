/*
 * Cell whose attachment tap hands its bound thread item to AttachmentHelper.HandleAttachmentAsync,
 * passing any failure to RaygunHelper.SendInBackground.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.PririLio.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightAttachmentTemplate : ViewCell
    {
        public RightAttachmentTemplate()
        {
            InitializeComponent();
        }

        async void AttachmentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // A null BindingContext casts to null and is skipped; a context of any other type
                // throws InvalidCastException, which the catch takes.
                var threadItem = (PrideTor.v3.ThreadItem) BindingContext;

                if (threadItem != null)
                {
                    await AttachmentHelper.HandleAttachmentAsync(threadItem);
                }
            }
            catch (Exception ex)
            {
                // In an async void handler an escaped exception reaches no caller, so failures end
                // here.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
