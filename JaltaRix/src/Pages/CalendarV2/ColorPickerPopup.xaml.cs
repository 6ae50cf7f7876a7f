/*
 * Shows a popup listing a fixed set of calendar colors, with the color whose name was passed in
 * marked as selected. Tapping a color broadcasts it through MessagingCenter under "SetCategory"
 * and closes the popup stack, and the close button only closes the stack. Errors raised while
 * handling a selection are reported through RaygunHelper instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorPickerPopup : PopupPage
    {
        public ObservableCollection<CalendarColor> Colors = new ObservableCollection<CalendarColor>();

        public ColorPickerPopup(string selectedColor)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            var colors = CreateCalendarColors();

            // selectedColor must equal one entry's Name exactly, case included (for example
            // "oceanblue", not "Ocean Blue"); otherwise First throws and the popup is not built.
            colors.First(x => x.Name == selectedColor).Selected = true;

            ColorCollection.ItemsSource = new ObservableCollection<CalendarColor>(colors);

        }

        /// <summary>
        /// List order is the display order, and Name is the key the constructor matches against.
        /// Each HexColor is computed from that same Name, so the name and the swatch cannot
        /// disagree.
        /// </summary>
        static List<CalendarColor> CreateCalendarColors() {
            return new List<CalendarColor>() { 
                new CalendarColor() {
                    DisplayName = "Cerulean",
                    Name = "cerulean",
                    HexColor = AppCommonHelper.ColorFromString("cerulean", false)
                },
                new CalendarColor() {
                    DisplayName = "Honey",
                    Name = "honey",
                    HexColor = AppCommonHelper.ColorFromString("honey", false)
                },
                new CalendarColor() {
                    DisplayName = "Grass Green",
                    Name = "grassgreen",
                    HexColor = AppCommonHelper.ColorFromString("grassgreen", false)
                },
                new CalendarColor() {
                    DisplayName = "Ocean Blue",
                    Name = "oceanblue",
                    HexColor = AppCommonHelper.ColorFromString("oceanblue", false)
                },
                new CalendarColor() {
                    DisplayName = "Rose",
                    Name = "rose",
                    HexColor = AppCommonHelper.ColorFromString("rose", false)
                },
                new CalendarColor() {
                    DisplayName = "Slate Gray",
                    Name = "slategray",
                    HexColor = AppCommonHelper.ColorFromString("slategray", false)
                },
                new CalendarColor() {
                    DisplayName = "Tangerine",
                    Name = "tangerine",
                    HexColor = AppCommonHelper.ColorFromString("tangerine", false)
                },
                new CalendarColor() {
                    DisplayName = "Violet",
                    Name = "violet",
                    HexColor = AppCommonHelper.ColorFromString("violet", false)
                },
             };
        }

      
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // PopAllAsync removes every popup on the stack, not only this one, and is not awaited.
            PopupNavigation.Instance.PopAllAsync();
        }

        void ColorCollection_SelectionChanged(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below fires this handler again with an empty selection,
                // and this check ends that second call.
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                {
                    return;
                }

                var colorPressed = e.CurrentSelection.FirstOrDefault() as CalendarColor;

                // Resetting the selection lets the same color be tapped again and raise the event.
                ColorCollection.SelectedItem = null;

                // Subscribers receive the chosen CalendarColor only if they subscribed to
                // "SetCategory" with Application as the sender type.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "SetCategory", colorPressed);

                PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
