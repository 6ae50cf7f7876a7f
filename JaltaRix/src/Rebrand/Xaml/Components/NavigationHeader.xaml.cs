/*
 * A page header view that exposes a title, two action icons with sizes and a badge count, and
 * visibility flags for a back button, the action icons, an info icon and a shadow, all as two-way
 * bindable properties. Click handlers on its inner elements re-raise the clicks as public events.
 * Any exception thrown by a subscriber is caught and passed to RaygunHelper. Whenever the
 * back-button area or the action-icon list changes a property, the title's side margins are
 * recalculated from the widths of those two areas.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationHeader : ContentView
    {
        /// <summary>
        /// Every property here uses two-way binding. The title's default is the literal text
        /// "Title", the icon sizes default to 20, and ShowShadow is the only flag that starts as
        /// true.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationHeader), "Title", BindingMode.TwoWay);

        public static readonly BindableProperty ActionItem1ResourceIdProperty =
            BindableProperty.Create(nameof(ActionItem1ResourceId), typeof(string), typeof(NavigationHeader), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty ActionItem1WidthProperty =
            BindableProperty.Create(nameof(ActionItem1Width), typeof(int), typeof(NavigationHeader), 20, BindingMode.TwoWay);
        public static readonly BindableProperty ActionItem1HeightProperty =
            BindableProperty.Create(nameof(ActionItem1Height), typeof(int), typeof(NavigationHeader), 20, BindingMode.TwoWay);
        /// <summary>
        /// The badge count is stored as text. UpdateBadgeMargin takes its number as a separate int
        /// argument, so changing this property does not by itself reposition the badge.
        /// </summary>
        public static readonly BindableProperty ActionItem1BadgeCountProperty =
            BindableProperty.Create(nameof(ActionItem1BadgeCount), typeof(string), typeof(NavigationHeader), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty ActionItem2ResourceIdProperty =
            BindableProperty.Create(nameof(ActionItem2ResourceId), typeof(string), typeof(NavigationHeader), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty ActionItem2WidthProperty =
            BindableProperty.Create(nameof(ActionItem2Width), typeof(int), typeof(NavigationHeader), 20, BindingMode.TwoWay);
        public static readonly BindableProperty ActionItem2HeightProperty =
            BindableProperty.Create(nameof(ActionItem2Height), typeof(int), typeof(NavigationHeader), 20, BindingMode.TwoWay);

        public static readonly BindableProperty BackButtonIsVisibleProperty =
            BindableProperty.Create(nameof(BackButtonIsVisible), typeof(bool), typeof(NavigationHeader), false, BindingMode.TwoWay);

        public static readonly BindableProperty ActionIconsVisibleProperty =
            BindableProperty.Create(nameof(ActionIconsVisible), typeof(bool), typeof(NavigationHeader), false, BindingMode.TwoWay);

        public static readonly BindableProperty InfoIconIsVisibleProperty =
            BindableProperty.Create(nameof(InfoIconIsVisible), typeof(bool), typeof(NavigationHeader), false, BindingMode.TwoWay);

        public static readonly BindableProperty ShowShadowProperty =
            BindableProperty.Create(nameof(ShowShadow), typeof(bool), typeof(NavigationHeader), true, BindingMode.TwoWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string ActionItem1ResourceId
        {
            get { return (string)GetValue(ActionItem1ResourceIdProperty); }
            set { SetValue(ActionItem1ResourceIdProperty, value); }
        }

        public int ActionItem1Width
        {
            get { return (int)GetValue(ActionItem1WidthProperty); }
            set { SetValue(ActionItem1WidthProperty, value); }
        }

        public int ActionItem1Height
        {
            get { return (int)GetValue(ActionItem1HeightProperty); }
            set { SetValue(ActionItem1HeightProperty, value); }
        }

        public string ActionItem1BadgeCount
        {
            get { return (string)GetValue(ActionItem1BadgeCountProperty); }
            set { SetValue(ActionItem1BadgeCountProperty, value); }
        }

        public string ActionItem2ResourceId
        {
            get { return (string)GetValue(ActionItem2ResourceIdProperty); }
            set { SetValue(ActionItem2ResourceIdProperty, value); }
        }

        public int ActionItem2Width
        {
            get { return (int)GetValue(ActionItem2WidthProperty); }
            set { SetValue(ActionItem2WidthProperty, value); }
        }

        public int ActionItem2Height
        {
            get { return (int)GetValue(ActionItem2HeightProperty); }
            set { SetValue(ActionItem2HeightProperty, value); }
        }

        public bool BackButtonIsVisible
        {
            get { return (bool)GetValue(BackButtonIsVisibleProperty); }
            set { SetValue(BackButtonIsVisibleProperty, value); }
        }

        public bool ActionIconsVisible
        {
            get { return (bool)GetValue(ActionIconsVisibleProperty); }
            set { SetValue(ActionIconsVisibleProperty, value); }
        }

        public bool InfoIconIsVisible
        {
            get { return (bool)GetValue(InfoIconIsVisibleProperty); }
            set { SetValue(InfoIconIsVisibleProperty, value); }
        }

        public bool ShowShadow
        {
            get { return (bool) GetValue(ShowShadowProperty); }
            set { SetValue(ShowShadowProperty, value); }
        }

        /// <summary>
        /// Each event passes on the sender of the inner click, so subscribers receive the tapped
        /// element rather than this header.
        /// </summary>
        public event EventHandler BackButtonEvent;
        public event EventHandler InfoIconEvent;
        public event EventHandler ActionIcon1Event;
        public event EventHandler ActionIcon2Event;

        public NavigationHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the badge label further left and shrinks its font as the count grows. For example,
        /// 5 gives a right margin of -2, 50 gives -4, and 150 gives -7 with font size 8. Because
        /// the middle test is strictly below 99, a count of 99 already gets -7 but keeps font size
        /// 9.
        /// </summary>
        public void UpdateBadgeMargin(int badgeCount)
        {
            // The badge is nudged up by 1 on iOS and by 2 on other platforms.
            var verticalMargin = Device.RuntimePlatform == Device.iOS ? -1 : -2;
            var horizontalMargin = badgeCount < 10 ? -2 : badgeCount < 99 ? -4 : -7;
            BadgeText.Margin = new Thickness(0, verticalMargin, horizontalMargin, 0);
            BadgeText.FontSize = badgeCount > 99 ? 8 : 9;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Subscriber exceptions are reported in the background and then dropped, so a failing
            // handler never propagates out of the click.
            try
            {
                BackButtonEvent?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void InfoIcon_Clicked(object sender, EventArgs e)
        {
            try
            {
                InfoIconEvent?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ActionItem1_NavHeaderIconEvent(object sender, EventArgs e)
        {
            try
            {
                ActionIcon1Event?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ActionItem2_NavHeaderIconEvent(object sender, EventArgs e)
        {
            try
            {
                ActionIcon2Event?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This fires on any property change of the action-icon list, not only on width changes, so
        /// the title margins are recomputed often.
        /// </summary>
        private void ActionIconListLayout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateTitleMargin();
        }

        private void BackButtonLayout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateTitleMargin();
        }

        private void UpdateTitleMargin()
        {
            // When one side has no width yet, the other side's width is used for both margins, so
            // the title stays symmetric. For example, a back area of 40 and an empty icon list
            // give margins of 40 and 40. When both widths are positive, each side keeps its own
            // width, and when both are zero or less the margins are those values unchanged.
            var leftWidth = BackButtonLayout.Width <= 0 ? ActionIconListLayout.Width : BackButtonLayout.Width;
            var rightWidth = ActionIconListLayout.Width <= 0 ? BackButtonLayout.Width : ActionIconListLayout.Width;

            // The widths are read first and captured by the closure, and only the margin
            // assignment is posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                TitleLayout.Margin = new Thickness(leftWidth, 0, rightWidth, 0);
            });
        }
    }
}
