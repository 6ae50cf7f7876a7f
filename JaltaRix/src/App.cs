/*
 * Builds a list item template that shows one spoken segment as a right-aligned block: a header row
 * with the formatted time and the bold speaker name, and under it the segment text. Each item view
 * reads TS, SpeakerName and SegmentText from its binding context.
 */
using Xamarin.Forms;

namespace JaltaRix
{
	public partial class App : Application
	{
		private DataTemplate CreateSpeakerUserTemplate()
		{
			// This factory runs once for each item view, so every item gets its own label
			// instances.
			return new DataTemplate(() =>
			{
				var root = new StackLayout
				{
					Padding = new Thickness(20, 10),
					Spacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				var header = new StackLayout
				{
					HorizontalOptions = LayoutOptions.End,
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(0),
					Spacing = 7
				};

				var timeLabel = new Label
				{
					TextColor = Color.FromHex("#6F6F6F"),
					FontSize = 11,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End
				};
				// The converter is fetched from the app's resources each time an item view is
				// built, so it must be registered by then and must implement IValueConverter for
				// the cast to succeed.
				timeLabel.SetBinding(Label.TextProperty, new Binding("TS", converter: (IValueConverter)Resources["SecondsFormatConverter"]));
				// The time is added before the name, so it sits to the name's left.
				header.Children.Add(timeLabel);

				var speakerLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					TextColor = Color.Black,
					FontSize = 14,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End
				};
				speakerLabel.SetBinding(Label.TextProperty, new Binding("SpeakerName"));
				header.Children.Add(speakerLabel);

				root.Children.Add(header);

				var body = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(0),
					Spacing = 0
				};

				var textContainer = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				var segmentLabel = new Label
				{
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End
				};
				segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText"));
				textContainer.Children.Add(segmentLabel);

				body.Children.Add(textContainer);
				// The root stack is vertical by default, so the body sits below the header.
				root.Children.Add(body);

				return root;
			});
		}
	}
}
