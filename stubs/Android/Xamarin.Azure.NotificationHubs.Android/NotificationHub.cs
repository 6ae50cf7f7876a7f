// Stand-in for the Azure Notification Hubs Android binding (WindowsAzure.Messaging). No registry here serves it, and
// the hub is an outside service: this plain stand-in keeps the registrations it is told of, per hub, and sends
// nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace WindowsAzure.Messaging
{
    [Register("com/microsoft/windowsazure/messaging/Registration", DoNotGenerateAcw = true)]
    public class Registration : Java.Lang.Object
    {
        internal Registration(string registrationId, string pnsHandle, string[] tags)
        {
            RegistrationId = registrationId;
            PNSHandle = pnsHandle;
            Tags = tags;
        }

        public string RegistrationId { get; }
        public string PNSHandle { get; }
        public IList<string> Tags { get; }
    }

    [Register("com/microsoft/windowsazure/messaging/NotificationHub", DoNotGenerateAcw = true)]
    public class NotificationHub : Java.Lang.Object
    {
        /// <summary>
        /// Registrations live only in this static in-memory map, one list per hub path; the real
        /// hub keeps them on the Notification Hubs service, so here nothing outlasts the process.
        /// </summary>
        static readonly Dictionary<string, List<Registration>> hubs = new Dictionary<string, List<Registration>>();

        readonly List<Registration> registrations;
        Registration last;

        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            if (string.IsNullOrEmpty(notificationHubPath)) throw new ArgumentException("A hub path is needed.", nameof(notificationHubPath));
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("A connection string is needed.", nameof(connectionString));
            lock (hubs)
            {
                if (!hubs.TryGetValue(notificationHubPath, out registrations))
                    hubs[notificationHubPath] = registrations = new List<Registration>();
            }
        }

        /// <summary>Registers the device's push handle with the tags, replacing its earlier registration.</summary>
        public Registration Register(string pnsHandle, params string[] tags)
        {
            if (string.IsNullOrEmpty(pnsHandle)) throw new ArgumentException("The PNS handle is empty.", nameof(pnsHandle));
            lock (hubs)
            {
                registrations.RemoveAll(r => r.PNSHandle == pnsHandle);
                // The registration ID is a GUID made on the device, not one issued by the service.
                last = new Registration(Guid.NewGuid().ToString(), pnsHandle, tags ?? Array.Empty<string>());
                registrations.Add(last);
                return last;
            }
        }

        public void Unregister()
        {
            lock (hubs)
            {
                if (last != null)
                    registrations.Remove(last);
                last = null;
            }
        }

        public void UnregisterAll(string pnsHandle)
        {
            if (string.IsNullOrEmpty(pnsHandle)) throw new ArgumentException("The PNS handle is empty.", nameof(pnsHandle));
            lock (hubs)
            {
                registrations.RemoveAll(r => r.PNSHandle == pnsHandle);
                if (last?.PNSHandle == pnsHandle)
                    last = null;
            }
        }
    }
}
