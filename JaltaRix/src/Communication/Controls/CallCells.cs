/*
 * Builds the rows of the calls list from one abstract ContentView whose labels are filled from its
 * bound call. Setting Call, by binding or directly, triggers the property-changed callback that
 * rewrites the name, status and date labels, so the cell keeps no other copy of the call's data.
 * Each subclass passes its caption, its action text and a delegate that casts the cell back to its
 * own type to raise that type's event.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;

namespace JaltaRix.Communication.Controls
{
    /// <summary>
    /// A row of the calls list: who called whom (the co-parent's or the user's name), the call's
    /// status and its local date and time. Call is the row's call; a tap on the row's action
    /// ("Transcript" or "Play") raises the cell's event with the call as sender.
    /// </summary>
    public abstract class CallCell : ContentView
    {
        /// <summary>
        /// A bindable property raises its changed callback only when the value differs, so setting
        /// the same call object again does not refresh the labels, and they stay empty until a
        /// first call is set.
        /// </summary>
        public static readonly BindableProperty CallProperty = BindableProperty.Create(
            nameof(Call),
            typeof(CallingPageCollectionViewModel),
            typeof(CallCell),
            null,
            propertyChanged: (bindable, oldValue, newValue) => ((CallCell)bindable).ShowCall());

        public CallingPageCollectionViewModel Call
        {
            get => (CallingPageCollectionViewModel)GetValue(CallProperty);
            set => SetValue(CallProperty, value);
        }

        private readonly Label NameLabel;
        private readonly Label StatusLabel;
        private readonly Label DateLabel;

        /// <summary>
        /// actionTapped receives the cell rather than the call, so the handler reads Call at tap
        /// time and gets whichever call the row holds then.
        /// </summary>
        protected CallCell(string callTypeText, string actionText, Action<CallCell> actionTapped)
        {
            NameLabel = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            StatusLabel = new Label { FontSize = 14, TextColor = Color.FromHex("#636363") };
            DateLabel = new Label { FontSize = 12, TextColor = Color.FromHex("#636363"), HorizontalOptions = LayoutOptions.End };

            var action = new Label { Text = actionText, FontSize = 14, TextColor = Color.FromHex("#0D6869"), HorizontalOptions = LayoutOptions.End };
            var actionTap = new TapGestureRecognizer();
            actionTap.Tapped += (sender, e) => actionTapped(this);
            action.GestureRecognizers.Add(actionTap);

            Padding = new Thickness(15, 10);
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 2,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { NameLabel, new Label { Text = callTypeText, FontSize = 12, TextColor = Color.FromHex("#636363") }, StatusLabel }
                    },
                    new StackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center, Children = { DateLabel, action } }
                }
            };
        }

        private void ShowCall()
        {
            var call = Call;
            // A null call blanks the name; otherwise the converter gets only UserID, with no
            // parameter or culture.
            NameLabel.Text = call == null ? string.Empty : (string)new CoparentNameConverter().Convert(call.UserID, typeof(string), null, null);
            // IsMissedCall wins over Status, so a missed call reads "Missed" whatever its status;
            // any value but true falls through to Status, which is null when there is no call.
            StatusLabel.Text = call?.IsMissedCall == true ? "Missed" : call?.Status;
            // "g" is the current culture's short date plus short time, taken after converting to
            // local time; a null call or CreatedWhen leaves the text null.
            DateLabel.Text = call?.CreatedWhen?.ToLocalTime().ToString("g");
        }
    }

    /// <summary>
    /// A phone call; "Transcript" raises TranscriptTapped.
    /// </summary>
    public class PhoneCallCell : CallCell
    {
        public event EventHandler TranscriptTapped;

        /// <summary>
        /// The cast holds because the base constructor passes this, which here is always a
        /// PhoneCallCell.
        /// </summary>
        public PhoneCallCell() : base("Phone call", "Transcript", cell => ((PhoneCallCell)cell).TranscriptTapped?.Invoke(cell.Call, EventArgs.Empty))
        {
        }
    }

    /// <summary>
    /// A video call; "Transcript" raises TranscriptTapped.
    /// </summary>
    public class VideoCallCell : CallCell
    {
        public event EventHandler TranscriptTapped;

        public VideoCallCell() : base("Video call", "Transcript", cell => ((VideoCallCell)cell).TranscriptTapped?.Invoke(cell.Call, EventArgs.Empty))
        {
        }
    }

    /// <summary>
    /// A video voicemail; "Play" raises VoiceMailTapped.
    /// </summary>
    public class VoiceMailCell : CallCell
    {
        public event EventHandler VoiceMailTapped;

        public VoiceMailCell() : base("Voicemail", "Play", cell => ((VoiceMailCell)cell).VoiceMailTapped?.Invoke(cell.Call, EventArgs.Empty))
        {
        }
    }
}
