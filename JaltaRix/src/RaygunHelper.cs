using System;
using System.Threading.Tasks;
using JaltaRix.CustomExceptions;
using JaltaRix.Data;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Sends exceptions to the crash reporter. Connectivity failures and cancellations are never
    /// sent.
    /// </summary>
    public class RaygunHelper
    {
        public static void SendInBackground(Exception ex)
        {
            //Exceptions that are not logged to raygun are handled by displaying a dialog to the user
            if ( ex.InnerException is System.Net.WebException   || ex is NoConnectionException || 
                 ex.InnerException is NoConnectionException      || ex is TaskCanceledException)
                return;

            DependencyService.Get<IRaygunService>().SendInBackground(ex);
        }

        public static void SendInBackgroundNative(Exception ex)
        {
            if (ex.InnerException is System.Net.WebException || ex is NoConnectionException ||
                ex.InnerException is NoConnectionException || ex is TaskCanceledException)
                return;

            DependencyService.Get<IRaygunService>().SendNativeException(ex);
        }

        /// <summary>
        /// Sends an exception in the background and attaches an object to the exception message. Non TP Exceptions are reported as well
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="value"></param>
        public static void SendInBackgroundWithObject(Exception ex, object value)
        {
            if (ex.InnerException is System.Net.WebException || ex is NoConnectionException ||
                ex.InnerException is NoConnectionException || ex is TaskCanceledException)
                return;

            if (value != null)
            {
                // Data.Add throws ArgumentException if an "Object" entry already exists, so a
                // second call with the same exception fails here.
                ex.Data.Add("Object", value);
            }

            DependencyService.Get<IRaygunService>().SendInBackground(ex);
        }

        public static void SetRaygunUser(int userID)
        {
            // The numeric user id is sent as its decimal string, e.g. 42 becomes "42".
            DependencyService.Get<IRaygunService>().SetRaygunUser(userID.ToString());
        }
    }
}
