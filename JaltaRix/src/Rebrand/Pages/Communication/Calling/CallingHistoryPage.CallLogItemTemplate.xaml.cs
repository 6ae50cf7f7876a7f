/*
 * Builds in code the visual tree for one row of the call history list. The row is a fixed-height
 * vertical stack holding a horizontal content row and a separator below it. The content row has an
 * avatar, a details column (status plus message icon and type text) and a date group ending in a
 * chevron. Text and visibility bind by name to CallingLogItem properties, so they resolve only
 * against a binding context that carries those properties. Colors come from dynamic resources, so
 * they follow the current resource dictionary rather than being fixed when the row is built.
 */
namespace JaltaRix.Rebrand.Pages.Communication.Calling 
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using JaltaRix.Models.Calling;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.Rebrand.ViewModels;
    
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        private sealed partial class CallLogItemTemplate
        {
            /// <summary>
            /// Each call creates a fresh set of controls, so no two rows share elements or
            /// bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootCell = new JaltaRix.Rebrand.Xaml.ListStackLayout();
                // The root is one unit taller than the inner row (71 against 70). Height and
                // minimum height are both pinned, so the row keeps that size.
                rootCell.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 71d);
                rootCell.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 71d);
                // Sets 16 units of horizontal padding on each side and no vertical padding; every
                // child below is inset by it.
                rootCell.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(16, 0));

                var innerContainer = new JaltaRix.Rebrand.Xaml.ListStackLayout();
                innerContainer.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 70d);
                innerContainer.SetValue(Xamarin.Forms.VisualElement.MinimumHeightRequestProperty, 70d);
                // Lays the avatar, details column and date group side by side, with 16 units
                // between each pair.
                innerContainer.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                innerContainer.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 16d);

                var avatar = new JaltaRix.Rebrand.Xaml.Components.UserAvatarNew();
                avatar.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
                avatar.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Fill);
                // Shows initials from CallerName. Using nameof keeps the binding path in step with
                // a rename of that property.
                avatar.SetBinding(JaltaRix.Rebrand.Xaml.Components.UserAvatarNew.InitialsProperty, nameof(CallingLogItem.CallerName));
                avatar.SetValue(JaltaRix.Rebrand.Xaml.Components.UserAvatarNew.IsCurrentUserProperty, false);
                innerContainer.Children.Add(avatar);

                var detailsContainer = new JaltaRix.Rebrand.Xaml.ListStackLayout();
                detailsContainer.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                // StartAndExpand gives this column the leftover width, which pushes the date group
                // to the right edge.
                detailsContainer.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                detailsContainer.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 4d);

                var statusLabel = new JaltaRix.Rebrand.Xaml.BCLabel();
                statusLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                statusLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                // The status text comes from CallStatus; its color is decided by the two triggers
                // below, not set here.
                statusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(CallingLogItem.CallStatus));
                statusLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16d);
                statusLabel.SetValue(Xamarin.Forms.Label.FontAttributesProperty, Xamarin.Forms.FontAttributes.None);

                // The two triggers test MissedCall against "False" and "True" and cannot both
                // match. If neither matches, no setter applies and the label keeps its default
                // text color. The path is a string literal, unlike the nameof paths elsewhere, so
                // a rename will not update it.
                var answeredTrigger = new Xamarin.Forms.DataTrigger(typeof(Xamarin.Forms.Label))
                {
                    Binding = new Xamarin.Forms.Binding("MissedCall"),
                    Value = "False"
                };
                // A DynamicResource as the setter value keeps the color linked to the resource key
                // instead of copying it once.
                answeredTrigger.Setters.Add(new Xamarin.Forms.Setter
                {
                    Property = Xamarin.Forms.Label.TextColorProperty,
                    Value = new DynamicResource("CallingCellTextColor")
                });
                statusLabel.Triggers.Add(answeredTrigger);

                var missedTrigger = new Xamarin.Forms.DataTrigger(typeof(Xamarin.Forms.Label))
                {
                    Binding = new Xamarin.Forms.Binding("MissedCall"),
                    Value = "True"
                };
                // Applies the missed-call color under the same dynamic-resource lookup as the
                // answered case.
                missedTrigger.Setters.Add(new Xamarin.Forms.Setter
                {
                    Property = Xamarin.Forms.Label.TextColorProperty,
                    Value = new DynamicResource("CallingCellMissedCallTextColor")
                });
                statusLabel.Triggers.Add(missedTrigger);
                detailsContainer.Children.Add(statusLabel);

                var typeContainer = new JaltaRix.Rebrand.Xaml.ListStackLayout();
                typeContainer.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                typeContainer.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                typeContainer.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                typeContainer.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                typeContainer.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 4d);
                typeContainer.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0));

                // A 14 by 14 messages icon tinted from the PrimaryPurple resource.
                var messageIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon();
                messageIcon.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "new-icon-messages.svg");
                messageIcon.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 14d);
                messageIcon.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 14d);
                messageIcon.SetDynamicResource(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.BrushColorProperty, "PrimaryPurple");
                // Shown only while HasMessageThread is true; when hidden, the stack no longer
                // reserves its space.
                messageIcon.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(CallingLogItem.HasMessageThread));
                typeContainer.Children.Add(messageIcon);

                var typeText = new JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText();
                // The text is a constant, not a binding, so every row shows the same type label.
                typeText.SetValue(Xamarin.Forms.Label.TextProperty, "Video");
                typeText.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0));
                typeText.SetValue(Xamarin.Forms.Label.FontSizeProperty, 12d);
                typeText.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "CallingCellDateTextColor");
                typeContainer.Children.Add(typeText);
                detailsContainer.Children.Add(typeContainer);
                innerContainer.Children.Add(detailsContainer);

                // Groups the date and chevron at the right end, 16 units apart, vertically
                // centered in the row.
                var dateContainer = new JaltaRix.Rebrand.Xaml.ListStackLayout();
                dateContainer.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 16d);
                dateContainer.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.End);
                dateContainer.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
                dateContainer.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);

                var dateLabel = new JaltaRix.Rebrand.Xaml.BCLabel();
                // The text is bound to DisplayDate and drawn at size 14 in the RobotoMedium
                // family.
                dateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(CallingLogItem.DisplayDate));
                dateLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                dateLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.End);
                dateLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 14d);
                dateLabel.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "CallingCellTypeTextColor");
                dateLabel.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "RobotoMedium");
                dateContainer.Children.Add(dateLabel);

                // A 6 by 11 chevron placed after the date, so it sits last in the row.
                var chevron = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon();
                chevron.SetValue(JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");
                chevron.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.End);
                chevron.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                chevron.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 6d);
                chevron.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 11d);
                dateContainer.Children.Add(chevron);
                innerContainer.Children.Add(dateContainer);
                // The content row goes in before the separator, so the separator appears beneath
                // it.
                rootCell.Children.Add(innerContainer);

                var separator = new JaltaRix.Rebrand.Xaml.Controls.Simples.Separators.ListViewSeparator();
                separator.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(56, 0, 0, 0));
                rootCell.Children.Add(separator);
                return rootCell;
            }
        }
    }
}
