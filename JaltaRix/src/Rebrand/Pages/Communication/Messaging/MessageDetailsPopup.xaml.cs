/*
 * Shows a conversation's subject and a line saying who started it and when, all read once from the
 * ChatPageViewModel given to the constructor. The labels are not refreshed afterward, and a tap
 * closes the popup.
 */
using JaltaRix.Data;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JaltaRix.Rebrand.Pages.Communication.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailsPopup : BaseBCPopupPage
    {
        #region Constructor

        /// <summary>
        /// The view model is dereferenced at once, so it must not be null.
        /// </summary>
        public MessageDetailsPopup(ChatPageViewModel viewModel)
        {
            InitializeComponent();
            HasSystemPadding = true;

            BackgroundColor = Color.Transparent;
            // Zero in and out durations with no background animation make the popup appear and
            // close instantly.
            var animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
            animation.HasBackgroundAnimation = false;
            animation.DurationIn = 0;
            animation.DurationOut = 0;
            Animation = animation;

            MessageDetailsTitleLabel.Text = viewModel.ThreadSubject;

            // Without a creator ID the creation label keeps whatever text the XAML gives it.
            if (viewModel.ThreadCreatedByUserID.HasValue)
            {
                string creationLabelText = string.Empty;
                // Matching the signed-in user picks "You"; any other creator is shown by the
                // coparent's first name.
                if (viewModel.ThreadCreatedByUserID.Value == AppSettings.UserID)
				{
                    creationLabelText += "You created this conversation ";
                }
				else
				{
                    creationLabelText += $"{NameHelper.GetFirstName(UserData.CoparentName)} created this conversation ";
                }

				// Without a creation time the sentence ends at "conversation" with a trailing
				// space.
				if (viewModel.ThreadCreatedOn.HasValue)
				{
                    string threadCreatedOnDate = DateTimeHelper.UtcDateTimeToLocalShortDatePattern(viewModel.ThreadCreatedOn.Value);
                    string threadCreatedOnTime = DateTimeHelper.UtcDateTimeToLocalShortTimePattern(viewModel.ThreadCreatedOn.Value);
                    creationLabelText += $"on {threadCreatedOnDate} at {threadCreatedOnTime}";
                }

                MessageDetailsCreationLabel.Text = creationLabelText;
            }
        }

        #endregion


        #region Listeners

        /// <summary>
        /// This is async void because it is an event handler.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        #endregion
    }
}
