using System;
using Android.Content;
using Android.Gms.Tasks;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Widget;
using JaltaRix.Interfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.SelmeVan.ReviewRequestorAndroid))]
namespace JaltaRix.Droid.SelmeVan
{
    public class ReviewRequestorAndroid : IReviewRequestor
    {
        private readonly Context _context = Android.App.Application.Context;
        
        public ReviewRequestorAndroid() {}

        public void ShowReviewPopup()
        {
            // Opens the store listing through the market scheme; if no app handles it,
            // StartActivity throws ActivityNotFoundException to the caller.
            var url = Android.Net.Uri.Parse("market://details?id=" + _context.PackageName);
            Intent linkOpener = new Intent(Intent.ActionView, url);
            linkOpener.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(linkOpener);
        }
    }
}
