/*
 * Registers a Raygun error-reporting service with Xamarin.Forms. It forwards exceptions to the
 * shared RaygunClient and sets that client's user.
 */
using System;
using Mindscape.Raygun4Net;
using JaltaRix.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.RaygunService))]
namespace JaltaRix.Droid
{
    public class RaygunService : IRaygunService
    {
        public RaygunService(){}
        
        public void SendInBackground(Exception ex)
        {
            RaygunClient.Current.SendInBackground(ex);
        }

        public void SendNativeException(Exception ex)
        {
            // Exception.Data.Add throws if the key already exists, so passing the same exception
            // here twice fails on the second call.
            ex.Data.Add("NativeException", true);
            RaygunClient.Current.SendInBackground(ex);
        }

        public void SetRaygunUser(string userID)
        {
            RaygunClient.Current.User = userID;
        }
    }
}
