/*
 * Holds the bindable settings for an icon with a notification state and re-raises a click as its
 * own event. ResourceId, the icon's width and height, and HasNotifications are stored as
 * BindableProperty values, so they can be set or bound from markup. InitializeComponent loads the
 * view's markup. The click handler passes whatever sender and arguments it receives straight on to
 * SVGIconClickedEvent subscribers.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    public partial class SVGIconWithNotification : ContentView
    {
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty ResourceIdProperty = BindableProperty.Create(
            propertyName: "ResourceId",
            returnType: typeof(string),
            declaringType: typeof(SVGIconWithNotification),
            defaultValue: string.Empty);

        public string ResourceId
        {
            get
            {
                return (string)GetValue(ResourceIdProperty);
            }
            set
            {
                SetValue(ResourceIdProperty, value);
            }
        }
        
        /// <summary>
        /// Width and height are ints and both default to 30.
        /// </summary>
        public static readonly BindableProperty SVGIconWidthProperty = BindableProperty.Create(
            propertyName: "SVGIconWidth",
            returnType: typeof(int),
            declaringType: typeof(SVGIconWithNotification),
            defaultValue: 30);

        public int SVGIconWidth
        {
            get
            {
                return (int)GetValue(SVGIconWidthProperty);
            }
            set
            {
                SetValue(SVGIconWidthProperty, value);
            }
        }
        
        public static readonly BindableProperty SVGIconHeightProperty = BindableProperty.Create(
        propertyName: "SVGIconHeight",
        returnType: typeof(int),
        declaringType: typeof(SVGIconWithNotification),
        defaultValue: 30);

        public int SVGIconHeight
        {
            get
            {
                return (int)GetValue(SVGIconHeightProperty);
            }
            set
            {
                SetValue(SVGIconHeightProperty, value);
            }
        }
        
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty HasNotificationsProperty = BindableProperty.Create(
            propertyName: "HasNotifications",
            returnType: typeof(bool),
            declaringType: typeof(SVGIconWithNotification),
            defaultValue: default(bool));

        public bool HasNotifications
        {
            get
            {
                return (bool)GetValue(HasNotificationsProperty);
            }
            set
            {
                SetValue(HasNotificationsProperty, value);
            }
        }
        
        /// <summary>
        /// Raised with the sender handed to SVGIconClicked, not with this view as the sender.
        /// </summary>
        public event System.EventHandler SVGIconClickedEvent;

        public SVGIconWithNotification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when no handler is subscribed to SVGIconClickedEvent.
        /// </summary>
        void SVGIconClicked(System.Object sender, System.EventArgs e)
        {
            SVGIconClickedEvent?.Invoke(sender, e);
        }

    }
}
