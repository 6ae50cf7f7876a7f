/*
 * Supplies the Android side of the shared IAlertDialog contract, registered through the
 * Xamarin.Forms dependency attribute so shared code can resolve it with DependencyService at
 * runtime.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.AlertDialogAndroid))]
namespace JaltaRix.Droid
{
    public class AlertDialogAndroid : IAlertDialog
    {
        public AlertDialogAndroid()
        {
        }

        public async Task DisplayAlert(string title, string message, string cancel = "OK")
        {
        }

        public async Task ShowActionSheetAsAlert(string title, string message, params AlertAction[] alertActions)
        {
            throw new Exception("ShowActionSheetAsAlert() not implemented in Android.");
        }
    }
}
