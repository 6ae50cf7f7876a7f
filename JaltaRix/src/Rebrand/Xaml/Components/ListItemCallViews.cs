using Xamarin.Forms;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A row of the call history (the templates CallingHistoryTemplateSelector picks): the call
    /// type icon, the caller's name, the call status ("Outgoing call", "Missed call", ...) in red
    /// for a missed call, the length and the date. Model is the CallingLogItem of the row.
    /// </summary>
    public abstract class ListItemCallView : ContentView
    {
        public static readonly BindableProperty ModelProperty = BindableProperty.Create(
            nameof(Model),
            typeof(CallingLogItem),
            typeof(ListItemCallView),
            null,
            propertyChanged: (bindable, oldValue, newValue) => ((ListItemCallView)bindable).ShowModel());

        public CallingLogItem Model
        {
            get => (CallingLogItem)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        private readonly Label CallerNameLabel;
        private readonly Label CallStatusLabel;
        private readonly Label CallLengthLabel;
        private readonly Label DateLabel;

        protected ListItemCallView(string iconResourceId)
        {
            var icon = new SVGIcon { ResourceId = iconResourceId, WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            CallerNameLabel = new BCLabelBold { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 1 };
            CallStatusLabel = new BCLabel { FontSize = 14 };
            CallLengthLabel = new BCLabel { FontSize = 14, HorizontalOptions = LayoutOptions.End };
            DateLabel = new BCLabel { FontSize = 12, HorizontalOptions = LayoutOptions.End };
            DateLabel.SetDynamicResource(Label.TextColorProperty, "CallingCellDateTextColor");

            HeightRequest = 72;
            Padding = new Thickness(16, 8);
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 12,
                Children =
                {
                    icon,
                    new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Children = { CallerNameLabel, CallStatusLabel } },
                    new StackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center, Children = { DateLabel, CallLengthLabel } }
                }
            };
        }

        private void ShowModel()
        {
            var call = Model;
            CallerNameLabel.Text = call?.CallerName;
            CallStatusLabel.Text = call?.CallStatus;
            CallLengthLabel.Text = call?.CallLength;
            DateLabel.Text = call?.DisplayDate;
            if (call != null && call.MissedCall)
            {
                CallStatusLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryRed");
            }
            else
            {
                CallStatusLabel.SetDynamicResource(Label.TextColorProperty, "CallingCellTypeTextColor");
            }
        }
    }

    /// <summary>
    /// A phone call the user made.
    /// </summary>
    public class ListItemPhoneCallView : ListItemCallView
    {
        public ListItemPhoneCallView() : base("accountable-calling-phone-purple.svg")
        {
        }
    }

    /// <summary>
    /// A video call the user made.
    /// </summary>
    public class ListItemVideoCallView : ListItemCallView
    {
        public ListItemVideoCallView() : base("accountable-calling-video-purple.svg")
        {
        }
    }

    /// <summary>
    /// A phone call from the co-parent.
    /// </summary>
    public class ListItemCoparentPhoneCallView : ListItemCallView
    {
        public ListItemCoparentPhoneCallView() : base("accountable-calling-phone-purple.svg")
        {
        }
    }

    /// <summary>
    /// A video call from the co-parent.
    /// </summary>
    public class ListItemCoparentVideoCallView : ListItemCallView
    {
        public ListItemCoparentVideoCallView() : base("accountable-calling-video-purple.svg")
        {
        }
    }
}
