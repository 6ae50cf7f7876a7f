/*
 * Defines part of the app's Application class: the constructor loads the XAML markup, and a
 * private helper builds in code a DataTemplate for one transcript segment. The template lays out a
 * header row, with the speaker name and a timestamp shown through a converter taken from the app's
 * resources, above a row holding the segment's text. The template reads that converter when it
 * builds each item, so the resources must be loaded by then.
 */
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Contracts;
using JaltaRix.Abstract;
using JaltaRix.Rebrand.Views.Shared;
using JaltaRix.Handler;
using JaltaRix.Models;
using JaltaRix.Rebrand.Xaml.Factories;
using JaltaRix.Rebrand.Xaml.Views.Location.MeetUp.DictionaryLocationView;
using JaltaRix.Rebrand.Xaml.Views.Location.MeetUp.DictionaryLocationView.SafeZoneViews;
using JaltaRix.Views;
using JaltaRix.Views.CreateUpdatePinView;
using JaltaRix.Views.EventsView;
using JaltaRix.Views.Onboard.Auth;
using JaltaRix.Views.PostView;
using JaltaRix.Views.PostView.DetailPostView;
using JaltaRix.Views.Profile;
using JaltaRix.Views.Profile.Alerts;
using JaltaRix.Views.Profile.Community;
using JaltaRix.Views.Profile.EditProfile;
using JaltaRix.Views.Profile.Options;
using JaltaRix.Views.Profile.Options.Info;
using JaltaRix.Views.Profile.Parent;
using JaltaRix.Views.Profile.Support;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Component;
using JaltaRix.Component.PageNavigation;
using JaltaRix.Helper;


using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Components.AlertTemplate;
using JaltaRix.Rebrand.Xaml.Components.Searchbar;
using JaltaRix.Rebrand.Xaml.Components.SegmentedControl;
using JaltaRix.Rebrand.Xaml.Components.TopNavigation;
using JaltaRix.Rebrand.Xaml.Components.TopNavigation.TermsOfService;
using JaltaRix.Rebrand.Xaml.Components.TopNavigation.TopNavigationActionTypes;
using JaltaRix.Rebrand.Xaml.Controls.DragAndDropList;
using JaltaRix.Rebrand.Xaml.Controls.Feed;
using JaltaRix.Rebrand.Xaml.Controls.Profile.MessageList;
using JaltaRix.Rebrand.Xaml.Controls.Profile.UserType;
using JaltaRix.Rebrand.Xaml.Controls.Profile.UserType.ParentFields;
using JaltaRix.Rebrand.Xaml.Controls.Profile.UserType.SEParentFields;
using JaltaRix.Rebrand.Xaml.Controls.Simples;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Enums;
using JaltaRix.Rebrand.Xaml.Helpers;
using JaltaRix.Rebrand.Xaml.Layouts;
using JaltaRix.Rebrand.Xaml.Pages;
using JaltaRix.Rebrand.Xaml.ViewModels.Onboarding;
using JaltaRix.Rebrand.Xaml.ViewModels.Poll;
using JaltaRix.Rebrand.Xaml.ViewModels.Search;
using JaltaRix.Rebrand.Xaml.Views;
using JaltaRix.Rebrand.Xaml.Views.ChatView;
using JaltaRix.Rebrand.Xaml.Views.Daycare;
using JaltaRix.Rebrand.Xaml.Views.Location;
using JaltaRix.Rebrand.Xaml.Views.Location.MeetUp.DictionaryLocationView.SafeZoneViews.Templates;
using JaltaRix.Rebrand.Xaml.Views.Onboarding;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.Auth;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.Community;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.CoParent;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.School;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.Tutorial;
using JaltaRix.Rebrand.Xaml.Views.Onboarding.Tutorial.SliderItem;
using JaltaRix.Rebrand.Xaml.Views.Search;
using JaltaRix.Rebrand.Xaml.Views.Widgets;
using JaltaRix.Resx;
using Slider = JaltaRix.Rebrand.Xaml.Controls.Profile.UserType.ParentFields.Slider;
using DateTimePicker = JaltaRix.Rebrand.Xaml.Components.DateTimePicker;

namespace JaltaRix
{
    [XamlFilePath("App.xaml")]
    public partial class App : Application
    { 
        public App()
        {
            // Loads the markup and its Resources dictionary; the template below reads
            // "SecondsFormatConverter" from that dictionary.
            InitializeComponent();
             
        }

        /// <summary>
        /// The returned template has no bindings to a fixed object: each generated view binds to
        /// whatever item it is given as BindingContext, which must expose SpeakerName, TS and
        /// SegmentText.
        /// </summary>
        private DataTemplate CreateTranscriptSegmentTemplate()
        {
            // The factory runs once for each view the template creates, so every item gets its own
            // set of layouts and labels. The resource lookup inside it also runs then, not when
            // this method is called.
            return new DataTemplate(() =>
            {
                // Outer container with 20 units of left and right padding and 10 of top and bottom
                // padding. Spacing 0 places the header row directly above the body.
                var root = new StackLayout
                {
                    Padding = new Thickness(20, 10, 20, 10),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Horizontal row holding the speaker name, then the time, with 7 units of space
                // between them.
                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 7
                };

                var speakerLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Shows the bound item's SpeakerName in bold black at size 14.
                speakerLabel.SetBinding(Label.TextProperty, new Binding("SpeakerName"));
                header.Children.Add(speakerLabel);

                // Grey (111, 111, 111) at size 11, smaller than the speaker name, so the time
                // reads as secondary.
                var timeLabel = new Label
                {
                    TextColor = Color.FromRgb(111, 111, 111),
                    FontSize = 11,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                // TS goes through the converter before display. The indexer throws if the key is
                // missing, and the cast throws if the resource is not an IValueConverter.
                timeLabel.SetBinding(Label.TextProperty,
                    new Binding("TS", converter: (IValueConverter)Resources["SecondsFormatConverter"]));
                header.Children.Add(timeLabel);

                // The header is added to the root first, so it renders above the body.
                root.Children.Add(header);

                // Horizontal wrapper around the text column. Its zero padding and spacing keep the
                // text flush with the header's left edge.
                var body = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 0
                };

                // StartAndExpand keeps the text column aligned to the start while letting it take
                // up the row's spare width.
                var textContainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // No font size is set here, so the segment text uses the default size and is
                // larger than the timestamp.
                var segmentLabel = new Label
                {
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText"));
                textContainer.Children.Add(segmentLabel);

                body.Children.Add(textContainer);
                root.Children.Add(body);

                // The root stack becomes the content of each view the template creates.
                return root;
            });
        }
    }
}
