// Stands in for the cross-platform API of the Exponea (Bloomreach) SDK, which no registry here serves.
// Written from the app's EventTrackingService (and MainActivity, which registers ExponeaSdk for IExponeaSdk):
// configure, identify and anonymize the customer, read the customer cookie, track events and flush them.
// The tracking backend is an outside service, so this is a plain stand-in that keeps what it is told:
// the configuration, the identified customer, a cookie (a new one after Anonymize), the events tracked
// and not yet flushed, and those flushed (nothing is sent anywhere).
using System;
using System.Collections.Generic;

namespace Exponea
{
    public interface IExponeaSdk
    {
        string CustomerCookie { get; }

        void Configure(Configuration configuration);

        void IdentifyCustomer(Customer customer);

        void Anonymize();

        void Track(Event trackedEvent);

        void Flush();
    }

    public class ExponeaSdk : IExponeaSdk
    {
        private readonly object _gate = new object();
        private readonly List<Event> _pendingEvents = new List<Event>();
        private readonly List<Event> _flushedEvents = new List<Event>();

        /// <summary>
        /// Each instance starts with a new cookie, whereas the Exponea SDK keeps the customer
        /// cookie in storage from one app start to the next.
        /// </summary>
        public string CustomerCookie { get; private set; } = Guid.NewGuid().ToString();

        public Configuration Configuration { get; private set; }

        public Customer Customer { get; private set; }

        public IReadOnlyList<Event> PendingEvents
        {
            get { lock (_gate) return _pendingEvents.ToArray(); }
        }

        public IReadOnlyList<Event> FlushedEvents
        {
            get { lock (_gate) return _flushedEvents.ToArray(); }
        }

        public void Configure(Configuration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public void IdentifyCustomer(Customer customer)
        {
            Customer = customer ?? throw new ArgumentNullException(nameof(customer));
        }

        public void Anonymize()
        {
            Customer = null;
            CustomerCookie = Guid.NewGuid().ToString();
        }

        public void Track(Event trackedEvent)
        {
            if (trackedEvent == null)
                throw new ArgumentNullException(nameof(trackedEvent));
            lock (_gate)
                _pendingEvents.Add(trackedEvent);
        }

        public void Flush()
        {
            lock (_gate)
            {
                _flushedEvents.AddRange(_pendingEvents);
                _pendingEvents.Clear();
            }
        }
    }

    public class Configuration
    {
        public Configuration(string projectToken, string authorization, string baseUrl)
        {
            ProjectToken = projectToken;
            Authorization = authorization;
            BaseUrl = baseUrl;
        }

        public string ProjectToken { get; }

        public string Authorization { get; }

        public string BaseUrl { get; }

        public bool AutomaticSessionTracking { get; set; }

        /// <summary>Seconds.</summary>
        public double SessionTimeout { get; set; }

        public AndroidConfiguration AndroidConfiguration { get; set; }

        public iOSConfiguration iOSConfiguration { get; set; }
    }

    public class AndroidConfiguration
    {
        public AndroidConfiguration(bool automaticPushNotifications, string pushIcon, string pushAccentColor,
            string pushChannelName, string pushChannelDescription, string pushChannelId, int pushNotificationImportance)
        {
            AutomaticPushNotifications = automaticPushNotifications;
            PushIcon = pushIcon;
            PushAccentColor = pushAccentColor;
            PushChannelName = pushChannelName;
            PushChannelDescription = pushChannelDescription;
            PushChannelId = pushChannelId;
            PushNotificationImportance = pushNotificationImportance;
        }

        public bool AutomaticPushNotifications { get; }
        public string PushIcon { get; }
        public string PushAccentColor { get; }
        public string PushChannelName { get; }
        public string PushChannelDescription { get; }
        public string PushChannelId { get; }
        public int PushNotificationImportance { get; }
    }

    public class iOSConfiguration
    {
        public iOSConfiguration(string defaultPresentationOptions = null, string appGroup = null)
        {
            DefaultPresentationOptions = defaultPresentationOptions;
            AppGroup = appGroup;
        }

        public string DefaultPresentationOptions { get; }

        public string AppGroup { get; }
    }

    public class Customer
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Customer(string registered)
        {
            Registered = registered;
        }

        public string Registered { get; }

        public Dictionary<string, string> ExternalIds { get; } = new Dictionary<string, string>();

        public object this[string property]
        {
            get => _properties.TryGetValue(property, out object value) ? value : null;
            set => _properties[property] = value;
        }
    }

    public class Event
    {
        public Event(string type)
        {
            Type = type;
        }

        public string Type { get; }

        public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();
    }
}
