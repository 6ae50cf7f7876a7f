/*
 * Shows a popup where the user picks one of eight fixed calendar color categories, then hands the
 * choice to an async callback on save. The constructor builds the option list, turns the incoming
 * color name into a category (falling back to slategray), and marks that category as selected.
 * Selection state lives only in the Selected flag of each item in the shared option list. Tapping
 * an item resets those flags and rebinds the layout, and saving reads back whichever item is
 * flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorCategoryPopup : JaltaRix.Rebrand.Xaml.Controls.BaseBCPopupPage
    {
        /// <summary>
        /// Supplied by the caller; awaited once per save, before the popup closes.
        /// </summary>
        private event Func<ColorCategory, System.Threading.Tasks.Task> _colorSelectedCallback;
        private List<ColorCategory> _colorCategoryOptions = new List<ColorCategory>();

        public ColorCategoryPopup(string selectedColorName, Func<ColorCategory, System.Threading.Tasks.Task> colorSelectedCallback)
        {
            InitializeComponent();

            _colorSelectedCallback = colorSelectedCallback;
            // Must run before the lookup below, which searches this list. While the list is still
            // empty, the lookup returns null and SetSelectedColor would fail on color.Name.
            _colorCategoryOptions = CreateColorCategoryOptionsList();

            var selectedColor = GetColorCategoryFromColorName(selectedColorName);
            SetSelectedColor(selectedColor);
        }

        private List<ColorCategory> CreateColorCategoryOptionsList()
        {
            // Name is the key matched against incoming color names and item Names. HexColor is
            // derived from that same key, so the two stay paired.
            return new List<ColorCategory>()
            {
                new ColorCategory()
                {
                    DisplayName = "Blue",
                    Name = "cerulean",
                    HexColor = AppCommonHelper.ColorFromString("cerulean", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Navy",
                    Name = "oceanblue",
                    HexColor = AppCommonHelper.ColorFromString("oceanblue", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Green",
                    Name = "grassgreen",
                    HexColor = AppCommonHelper.ColorFromString("grassgreen", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Yellow",
                    Name = "honey",
                    HexColor = AppCommonHelper.ColorFromString("honey", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Orange",
                    Name = "tangerine",
                    HexColor = AppCommonHelper.ColorFromString("tangerine", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Pink",
                    Name = "rose",
                    HexColor = AppCommonHelper.ColorFromString("rose", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Purple",
                    Name = "violet",
                    HexColor = AppCommonHelper.ColorFromString("violet", false)
                },
                new ColorCategory()
                {
                    DisplayName = "Gray",
                    Name = "slategray",
                    HexColor = AppCommonHelper.ColorFromString("slategray", false),
                }
            };
        }

        private void ColorCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            var chosenColor = GetSelectedColor();
            // Awaited before closing, so the popup stays open until the caller's handler finishes.
            await _colorSelectedCallback.Invoke(chosenColor);

            await ClosePopup();
        }

        private ColorCategory GetColorCategoryFromColorName(string colorName)
        {
            // Slategray is the fallback: null or empty input returns it, and so does a name not in
            // the list, such as "crimson".
            var defaultColor = _colorCategoryOptions.FirstOrDefault(x => x.Name == "slategray");

            if (string.IsNullOrEmpty(colorName))
            {
                return defaultColor;
            }

            ColorCategory color = _colorCategoryOptions.FirstOrDefault(x => x.Name == colorName);
            return color ?? defaultColor;
        }

        public void SetSelectedColor(ColorCategory color)
        {
            foreach (var item in _colorCategoryOptions)
            {
                // Matching is by Name rather than by reference, so a category object from
                // elsewhere still selects the list's own item. Names are unique here, so at most
                // one item ends up flagged.
                if (item.Name == color.Name)
                {
                    item.Selected = true;
                }
                else
                {
                    item.Selected = false;
                }
            }

            // Binds a fresh ObservableCollection holding the same item objects, on the main
            // thread, so the layout re-renders with the updated flags.
            Device.BeginInvokeOnMainThread(() =>
            {
                BindableLayout.SetItemsSource(ColorCollection, new System.Collections.ObjectModel.ObservableCollection<ColorCategory>(_colorCategoryOptions));
            });
        }

        public ColorCategory GetSelectedColor()
        {
            // Returns null only if no item is flagged.
            return _colorCategoryOptions.FirstOrDefault(x => x.Selected);
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            // The tapped item template's StackLayout carries its ColorCategory as BindingContext.
            // Any other context is ignored by the null check below.
            var stack = sender as StackLayout;
            var color = stack.BindingContext as ColorCategory;

            if (color != null)
            {
                SetSelectedColor(color);
            }
        }

        private async void PageHeader_OnCloseTapped()
        {
            // Closes without invoking the callback, so nothing is saved.
            await ClosePopup();
        }
    }
}
