// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;

namespace Xamarin.Essentials
{
    /// <summary>Opens the phone's dialer with a number (written to DeviceHost.Activity).</summary>
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }

            DeviceHost.Record($"dial: {number}");
        }
    }
}
