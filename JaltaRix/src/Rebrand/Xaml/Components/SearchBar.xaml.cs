/*
 * A reusable search input that keeps its state in three two-way bindable properties and reports
 * user actions through four events. Completing the entry with blank text deactivates the search
 * and reports an empty query, while any other text marks it active and reports SearchText. The
 * clear button resets the state and text before raising OnSearchClear. Focus changes restyle the
 * frame border with colors looked up from application resources.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchBar : ContentView
    {
        /// <summary>
        /// Raised with the query on completion, where an empty string means the search was emptied.
        /// </summary>
        public event Action<string> OnSearchComplete;
        public event Action OnSearchClear;
        public event Action OnSearchBarFocused;
        public event Action OnSearchBarUnfocused;
        
        /// <summary>
        /// Two-way, so a bound view model sees the active flag that the handlers set.
        /// </summary>
        public static readonly BindableProperty SearchActiveProperty = BindableProperty.Create(nameof(SearchActive),
            typeof(bool), typeof(SearchBar),
            false, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText),
            typeof(string), typeof(SearchBar),
            "Search", BindingMode.TwoWay);
        
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText),
            typeof(string), typeof(SearchBar),
            string.Empty, BindingMode.TwoWay);

        public bool SearchActive
        {
            get => (bool)GetValue(SearchActiveProperty);
            set => SetValue(SearchActiveProperty, value);
        }
        
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }
        
        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public SearchBar()
        {
            InitializeComponent();
        }

        void SearchBarEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(SearchBarEntry.Text) || string.IsNullOrEmpty(SearchBarEntry.Text))
                {
                    // Only a search that was active is deactivated and gets the inactive border,
                    // but the empty query is reported either way.
                    if (SearchActive)
                    {   
                        SearchActive = false;
                        SearchBarFrame.BorderColor = (Color)Application.Current.Resources["SearchBarInactiveBorderColor"];
                    }

                    OnSearchComplete?.Invoke(string.Empty);
                }
                else
                {
                    SearchActive = true;
                    SearchBarFrame.BorderColor = (Color)Application.Current.Resources["SearchBarActiveBorderColor"];
                
                    // Passes the bound SearchText property rather than the entry's own Text.
                    OnSearchComplete?.Invoke(SearchText);
                }
            }
            catch (Exception ex)
            {
                // Tracking
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ClearSearchButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The state and border are reset before the text is emptied, so bindings see the
                // search as inactive when the empty text arrives.
                SearchActive = false;
                SearchBarFrame.BorderColor = (Color)Application.Current.Resources["SearchBarInactiveBorderColor"];
                SearchText = string.Empty;
                
                OnSearchClear?.Invoke();
            }
            catch (Exception ex)
            {
                // Tracking
                RaygunHelper.SendInBackground(ex);
            }
        }

        void SearchBarEntry_Focused(object sender, FocusEventArgs e)
        {
            // The border change is queued on the main thread, so the OnSearchBarFocused listeners
            // may run before the restyle is applied.
            Device.BeginInvokeOnMainThread(() =>
            {
                SearchBarFrame.BorderWidth = 2;
                SearchBarFrame.BorderColor = (Color)Application.Current.Resources["SearchBarActiveBorderColor"];
            });
            
            OnSearchBarFocused?.Invoke();
        }

        void SearchBarEntry_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Restores the unfocused width and color whether or not a search is active.
                SearchBarFrame.BorderWidth = 1;
                SearchBarFrame.BorderColor = (Color)Application.Current.Resources["SearchBarInactiveBorderColor"];
            });
            
            OnSearchBarUnfocused?.Invoke();
        }
    }
}
