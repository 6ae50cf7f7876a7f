/*
 * Forwards error reports and the current user ID to the Raygun4Net singleton client, exposing both
 * to shared code as IRaygun through the Xamarin.Forms dependency service.
 */
using System;
using Mindscape.Raygun4Net;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.RaygunAndroid))]
namespace JaltaRix.Droid
{
    public class RaygunAndroid : IRaygun
    {
        public RaygunAndroid()
        {
        }

        public void SendInBackground(Exception ex)
        {
            RaygunClient.Current.SendInBackground(ex);
        }

        public void SetRaygunUser(string userID)
        {
            RaygunClient.Current.User = userID;
        }
    }
}
