/*
 * Wraps a Xamarin.Forms Picker named PickerSource in a tappable frame with a title and a text
 * label, and exposes its styling and text as two-way bindable properties. The picker works in one
 * of two modes, chosen once when its items source is first bound: a list of strings from Options,
 * which takes priority, or arbitrary objects from PickerObjectItemSource with an optional display
 * binding. Binding is deferred to the main thread after construction. Tapping the frame or calling
 * SetSelectedItem binds it on demand if that has not happened yet. Every selection change flows
 * through PickerSource_SelectedIndexChanged, which updates the shown text, the label color and the
 * picked value.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FormDropdown : ContentView
    {
        /// <summary>
        /// Every property here defaults to TwoWay binding, so a bound view model receives values
        /// written back by the control; numeric defaults are 42 for PickerHeight, 10 for Spacing
        /// and 18 for TitleFontSize.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor),
            typeof(Color), typeof(FormDropdown), Color.FromHex("#979797"), BindingMode.TwoWay);

        public static readonly BindableProperty PickerHeightProperty = BindableProperty.Create(nameof(PickerHeight),
            typeof(int), typeof(FormDropdown), 42, BindingMode.TwoWay);

        /// <summary>
        /// Only string mode writes a picked value here; in object mode a selection leaves it
        /// untouched, though clearing the selection still resets it to empty.
        /// </summary>
        public static readonly BindableProperty PickedOptionProperty = BindableProperty.Create(nameof(PickedOption),
            typeof(string), typeof(FormDropdown), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderLabelTextProperty = BindableProperty.Create(
            nameof(PlaceholderLabelText), typeof(string), typeof(FormDropdown), "Placeholder", BindingMode.TwoWay);

        public static readonly BindableProperty PickedOptionPlaceholderProperty = BindableProperty.Create(
            nameof(PickedOptionPlaceholder), typeof(string), typeof(FormDropdown), "Choose one", BindingMode.TwoWay);

        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing),
            typeof(int), typeof(FormDropdown), 10, BindingMode.TwoWay);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
            typeof(string), typeof(FormDropdown), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize),
            typeof(int), typeof(FormDropdown), 18, BindingMode.TwoWay);

        /// <summary>
        /// Changes are handled in OnPropertyChanged, which swaps which of the two title labels is
        /// visible.
        /// </summary>
        public static readonly BindableProperty FieldIsRequiredProperty = BindableProperty.Create(
            nameof(FieldIsRequired), typeof(bool), typeof(FormDropdown), false, BindingMode.TwoWay);

        public int PickerHeight
        {
            get => (int) GetValue(PickerHeightProperty);
            set => SetValue(PickerHeightProperty, value);
        }

        public int Spacing
        {
            get => (int) GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public int TitleFontSize
        {
            get => (int) GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        public bool FieldIsRequired
        {
            get => (bool) GetValue(FieldIsRequiredProperty);
            set => SetValue(FieldIsRequiredProperty, value);
        }

        /// <summary>
        /// Get or set the color of the FormDropdown field's border
        /// </summary>
        public Color BorderColor
        {
            get => (Color) GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Get or set the currently picked option from the FormDropdown's picker
        /// </summary>
        public string PickedOption
        {
            get => (string) GetValue(PickedOptionProperty);
            set => SetValue(PickedOptionProperty, value);
        }

        /// <summary>
        /// The state form's name for the picked option (e.g. "FL"); empty while nothing is picked.
        /// Setting it also shows it in the field.
        /// </summary>
        public string PickedStatePlaceholder
        {
            get => PickedOption;
            // Only the bound text changes here; PickerSource's own selection stays as it was, so
            // the field can show a value the picker does not have selected.
            set
            {
                PickedOption = value;
                PlaceholderLabelText = value;
            }
        }

        /// <summary>
        /// Get or set the string value to use as placeholder for the FormDropdown field
        /// </summary>
        public string PlaceholderLabelText
        {
            get => (string) GetValue(PlaceholderLabelTextProperty);
            set => SetValue(PlaceholderLabelTextProperty, value);
        }

        /// <summary>
        /// Get or set the placeholder to show if no option is picked
        /// </summary>
        public string PickedOptionPlaceholder
        {
            get => (string) GetValue(PickedOptionPlaceholderProperty);
            set => SetValue(PickedOptionPlaceholderProperty, value);
        }

        /// <summary>
        /// Dropdown options
        /// </summary>
        public ObservableCollection<string> Options;

        /// <summary>
        /// List of complex objects to show in the dropdown picker
        /// </summary>
        public IList PickerObjectItemSource;

        /// <summary>
        /// Display binding for when a PickerObjectItemSource list is set
        /// </summary>
        public BindingBase ObjectItemSourceDisplayBinding;

        /// <summary>
        /// Selected item from an object type source, ignored when using Options (string) ItemsSource
        /// </summary>
        public object PickerSelectedItem;

        /// <summary>
        /// None of these events carries arguments; handlers read PickedOption or PickerSelectedItem
        /// to learn what was chosen.
        /// </summary>
        public event Action OnFrameTapped;
        public event Action OnPickerUnfocused;
        public event Action OnItemSelected;

        public FormDropdown()
        {
            InitializeComponent();

            // Queuing InitPicker rather than calling it inline lets Options or
            // PickerObjectItemSource be assigned after the constructor returns but before the
            // items source is bound.
            Device.BeginInvokeOnMainThread(InitPicker);
        }

        /// <summary>
        /// The base call runs first so bindings and subscribers see the new value; the label swap
        /// is posted to the main thread so the property can be set from another thread.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                // Once the posted action runs, exactly one of EntryTitleLabel and
                // EntryTitleLabelRequired is visible.
                if (propertyName == nameof(FieldIsRequired))
                {
                    if (FieldIsRequired)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EntryTitleLabel.IsVisible = false;
                            EntryTitleLabelRequired.IsVisible = true;
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EntryTitleLabel.IsVisible = true;
                            EntryTitleLabelRequired.IsVisible = false;
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are passed to RaygunHelper.SendInBackground and swallowed; every
                // method below follows the same pattern, so no failure propagates out of a UI
                // event or public call.
                RaygunHelper.SendInBackground(e);
            }
        }

        private void InitPicker()
        {
            try
            {
                // The items source is bound only once. Once set, later changes to Options or
                // PickerObjectItemSource are not picked up, and the shown text is left as it is.
                if (PickerSource.ItemsSource != null)
                {
                    return;
                }

                // The shown text starts as PickedOptionPlaceholder, which overwrites any
                // PlaceholderLabelText set before the items source is bound.
                PlaceholderLabelText = PickedOptionPlaceholder;

                // Options wins when both sources are set. If neither is set, ItemsSource stays
                // null, so the next tap or SetSelectedItem call runs InitPicker again and resets
                // the shown text again.
                if (Options != null)
                {
                    PickerSource.ItemsSource = Options;
                }
                else if (PickerObjectItemSource != null)
                {
                    PickerSource.ItemsSource = PickerObjectItemSource;

                    // Without a display binding the Picker lists each object's ToString() result.
                    if (ObjectItemSourceDisplayBinding != null)
                    {
                        PickerSource.ItemDisplayBinding = ObjectItemSourceDisplayBinding;
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void PickerFrame_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Make sure that the picker was initialized with its items
                if (PickerSource.ItemsSource == null)
                {
                    InitPicker();
                }

                // Focusing the Picker brings up the platform's selection UI; OnFrameTapped is
                // raised only after that call returns without throwing.
                PickerSource.Focus();
                OnFrameTapped?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PickerSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A cleared selection, for example after Clear sets index -1, restores the
                // placeholder, empties both picked values in either mode and returns before
                // OnItemSelected, so subscribers are not notified of clears.
                if (PickerSource.SelectedItem == null || PickerSource.SelectedIndex == -1)
                {
                    PlaceholderLabel.TextColor = Color.FromHex("#7a7b87");
                    PlaceholderLabelText = PickedOptionPlaceholder;

                    PickedOption = string.Empty;
                    PickerSelectedItem = null;

                    return;
                }

                // Any real selection switches the label to the second color, which stays until the
                // selection is cleared again.
                PlaceholderLabel.TextColor = Color.FromHex("#212226");

                // With neither source set this branch and the next are both skipped, but
                // OnItemSelected is still raised.
                if (Options != null)
                {
                    PlaceholderLabelText = PickerSource.SelectedItem.ToString();
                    PickedOption = PickerSource.SelectedItem.ToString();
                }
                else if (PickerObjectItemSource != null)
                {
                    // The label uses ToString() even when ObjectItemSourceDisplayBinding is set,
                    // so the field text can differ from how the item appeared in the list.
                    PlaceholderLabelText = PickerSource.SelectedItem.ToString();
                    PickerSelectedItem = PickerSource.SelectedItem;
                }

                OnItemSelected?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetSelectedItem(object selectedItem)
        {
            try
            {
                // Make sure that the picker was initialized with its items
                if (PickerSource.ItemsSource == null)
                {
                    InitPicker();
                }

                // IList.IndexOf returns an int, so the nullable result is null only when
                // ItemsSource is still unbound. For Options of "A", "B" and "C", passing "B" gives
                // 1. Setting SelectedIndex to 1 raises SelectedIndexChanged, which sets the text
                // and PickedOption to "B" and raises OnItemSelected. An item not in the list gives
                // -1, which acts like Clear.
                var selectedItemIndex = PickerSource.ItemsSource?.IndexOf(selectedItem);

                if (selectedItemIndex != null)
                {
                    PickerSource.SelectedIndex = selectedItemIndex.Value;
                }
                else
                {
                    // This is reached only when InitPicker left ItemsSource null, meaning neither
                    // Options nor PickerObjectItemSource was set.
                    PickerSource.SelectedItem = selectedItem;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void Clear()
        {
            try
            {
                // Setting index -1 raises SelectedIndexChanged when something was selected, and
                // that handler does all the resetting; if nothing was selected, nothing changes.
                PickerSource.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PickerSource_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focus loss is forwarded unchanged, whether or not an item was picked.
                OnPickerUnfocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
