/*
 * Keeps the page's title, toolbar and content in step with a switch into a search view. Each time
 * the page appears, it resets the toolbar and title, hooks the view model's property changes and
 * listens for an "InfoItemClicked" message. That message adds a categories control, loads the
 * search view through the view model, then takes the toolbar item and title from it. While the
 * view model is busy, the profile spinner is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.TPControls;
using JaltaRix.ViewModels.InfoLibrary;
using JaltaRix.TPControls.InfoLibrary;

namespace JaltaRix.Pages.InfoLibrary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        public InfoLibraryPage ()
        {
            InitializeComponent ();
        }

        #region Search View

        /// <summary>
        /// Set to true once the message handler builds the search view; while true, OnAppearing
        /// keeps the current title and the handler does nothing.
        /// </summary>
        private bool SearchViewIsActive { get; set; } = false;

        #endregion

        #region Logic

        #region Page LifeCycle Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.DisplayTransparency = false;
            ToolbarItems?.Clear();

            if (!SearchViewIsActive)
            {
                Title = "Info Library";
            }

            // Removing before adding leaves a single subscription however many times the page
            // appears.
            ViewModel.PropertyChanged -= ViewModelPropertyChangedHandler;
            ViewModel.PropertyChanged += ViewModelPropertyChangedHandler;

            var childCount = grayStackContainer.Children.Count;
            // Only the child at index 1 is removed; with three children the third stays.
            if (childCount > 1)
            {
                grayStackContainer.Children.RemoveAt(1);
            }

            // The payload is ignored.
            MessagingCenter.Subscribe<Type>(this, "InfoItemClicked", async (obj) =>
             {
                 if (!SearchViewIsActive)
                 {
                     var infoLibraryCategoriesViewControl = new InfoLibraryCategoriesViewControl();
                     grayStackContainer.Children.Add(infoLibraryCategoriesViewControl);

                     // Set before the await, so a second message arriving during GetSearchView is
                     // skipped.
                     SearchViewIsActive = true;
                     await ViewModel.GetSearchView();

                     if(ViewModel.ToolbarItem != null)
                     {
                         ToolbarItems.Add(ViewModel.ToolbarItem);
                     }

                     Title = ViewModel.SearchResultsTitle;
                 }
             });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion

        #region View Model Properties

        /// <summary>
        /// Handles View Models changed property
        /// </summary>
        private void ViewModelPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Other property names are ignored, and any exception here is swallowed.
                if (e.PropertyName == nameof(ViewModel.IsBusy))
                {
                    if (ViewModel.IsBusy)
                    {
                        ShowProfileSpinner = true;
                    }
                    else
                    {
                        ShowProfileSpinner = false;
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Gestures

        private void SideMenu_Tapped(object sender, EventArgs e)
        {
            OpenSideMenu();
        }

        #endregion

        #endregion
    }
}
