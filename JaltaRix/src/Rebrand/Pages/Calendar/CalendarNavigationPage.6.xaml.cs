/*
 * Builds the calendar navigation page around its view model and provides a code-built card for one
 * calendar event. The card factory nests an outer container, a rounded white frame and a
 * horizontal row holding a colour stripe, an avatar, subject and time text, and a chevron. Its
 * bindings use property names of CalendarEventViewModel, so each card needs such an event as its
 * binding context. Shadow settings go on the container on iOS and on the frame on Android.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Schedule;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarNavigationPage"/> class.
		/// </summary>
		/// <param name="calendarNavigationPageViewModel">Calendar navigation page view model.</param>
		public CalendarNavigationPage(CalendarNavigationPageViewModel calendarNavigationPageViewModel) : base(calendarNavigationPageViewModel)
		{
			// Loads the compiled XAML for the page; named elements from the markup exist only
			// after this call.
			InitializeComponent();
		}

		/// <summary>
		/// Builds the card shown for a single calendar event.
		/// </summary>
		private static View LoadCalendarEventTemplate()
		{
			// The container and the frame inside it both request a height of 72, so the card keeps
			// a fixed row height.
			var container = new ListStackLayout
			{
				Padding = new Thickness(16, 8, 16, 8),
				HeightRequest = 72,
				MinimumHeightRequest = 72
			};

			// On iOS the shadow sits on the outer container at opacity 0.1; on Android it goes on
			// the frame at opacity 0.8, so each card has one shadow.
			if (Device.RuntimePlatform == Device.iOS)
			{
				container.SetValue(ShadowEffect.OpacityProperty, 0.1);
				container.SetValue(ShadowEffect.ColorProperty, Color.Black);
				container.SetValue(ShadowEffect.RadiusProperty, 5d);
				container.SetValue(ShadowEffect.OffsetYProperty, 4d);
			}

			// The frame's built-in shadow is off, and clipping keeps the colour stripe inside the
			// 8-unit rounded corners.
			var card = new Frame
			{
				HasShadow = false,
				IsClippedToBounds = true,
				BackgroundColor = Color.White,
				CornerRadius = 8,
				Padding = new Thickness(0),
				HeightRequest = 72,
				MinimumHeightRequest = 72
			};

			if (Device.RuntimePlatform == Device.Android)
			{
				card.SetValue(ShadowEffect.OpacityProperty, 0.8);
				card.SetValue(ShadowEffect.ColorProperty, Color.Black);
				card.SetValue(ShadowEffect.RadiusProperty, 5d);
				card.SetValue(ShadowEffect.OffsetYProperty, 4d);
			}

			var row = new ListStackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 16,
				Padding = new Thickness(0, 0, 16, 0)
			};

			var colorStripe = new BoxView
			{
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 16,
				MinimumWidthRequest = 16
			};
			// Colour and BackgroundColor both come from DisplayColor, so the stripe takes the
			// event's colour.
			colorStripe.SetBinding(BoxView.ColorProperty, nameof(CalendarEventViewModel.DisplayColor));
			colorStripe.SetBinding(VisualElement.BackgroundColorProperty, nameof(CalendarEventViewModel.DisplayColor));
			row.Children.Add(colorStripe);

			var avatar = new UserAvatarNew();
			// The avatar is large and shows the event's initials; IsCurrentUser is fixed to false
			// for every card.
			avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
			avatar.SetBinding(UserAvatarNew.InitialsProperty, nameof(CalendarEventViewModel.DisplayInitials));
			avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
			row.Children.Add(avatar);

			// Top alignment plus 14 units of top padding sets where the two text lines start
			// inside the 72-high row.
			var details = new ListStackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				Spacing = 2,
				Padding = new Thickness(0, 14, 0, 0)
			};

			var subjectRow = new ListStackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 6
			};

			var subjectLabel = new BCLabel
			{
				FontSize = 18,
				FontFamily = "RobotoMedium",
				TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"],
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			subjectLabel.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.Subject));
			subjectRow.Children.Add(subjectLabel);

			var recurringIcon = new SVGIcon
			{
				WidthRequest = 15,
				MinimumWidthRequest = 15,
				HeightRequest = 15,
				MinimumHeightRequest = 15
			};
			recurringIcon.SetValue(SVGIcon.ResourceIdProperty, "calendar-repeat.svg");
			// The repeat icon is shown only while IsRecurring is true, so one-off events show just
			// the subject.
			recurringIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CalendarEventViewModel.IsRecurring));
			subjectRow.Children.Add(recurringIcon);

			details.Children.Add(subjectRow);

			var timeLabel = new BCLabel
			{
				FontSize = 16,
				TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"]
			};
			timeLabel.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.DisplayTimeDescription));
			details.Children.Add(timeLabel);

			row.Children.Add(details);

			var chevron = new SVGIcon
			{
				WidthRequest = 6,
				MinimumWidthRequest = 6,
				HeightRequest = 11,
				MinimumHeightRequest = 11,
				VerticalOptions = LayoutOptions.Center
			};
			// The chevron uses a fixed image and has no binding, so it looks the same on every
			// card.
			chevron.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-chevron-right-gray.svg");
			row.Children.Add(chevron);

			card.Content = row;
			container.Children.Add(card);

			// Returns the outer container, and its bindings resolve against the binding context it
			// receives.
			return container;
		}
	}
}
