/*
 * Builds in code a group header view that shows a bound GroupTitle in bold, centred in a
 * fixed-height grey bar on a white background with space below.
 */
#pragma warning disable RCS1213, IDE1006

using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : TPControls.ViewModelContentPage<ViewModels.Calendar.AgendaPageViewModel>
    {
        /// <summary>
        /// Each call creates a new view tree, so every header gets its own label and binding.
        /// </summary>
        object LoadDataTemplate()
        {
            var groupTitleLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
            };
            // The path resolves against whatever BindingContext the returned view receives, so
            // that object needs a GroupTitle property.
            groupTitleLabel.SetBinding(Label.TextProperty, "GroupTitle");

            return new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10),
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout
                    {
                        // The label centres vertically within this fixed 24-unit bar.
                        HeightRequest = 24,
                        Spacing = 0,
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.FromHex("#e2e2e2"),
                        Children = {
                            groupTitleLabel
                        }
                    }
                }
            };
        }
    }
}
