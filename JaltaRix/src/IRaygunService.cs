/*
 * Declares Raygun reporting of exceptions, in background or native form, and setting the reported
 * user ID.
 */
using System;

namespace JaltaRix
{
    public interface IRaygunService
    {
        void SendInBackground(Exception ex);
        void SendNativeException(Exception ex);
        void SetRaygunUser(string userID);
    }
}
