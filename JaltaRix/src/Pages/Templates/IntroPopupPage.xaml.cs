/*
 * Shows a popup that walks the user through a list of intro steps in a swipeable carousel, with a
 * row of dot images marking the current step and Previous, Next and Skip controls. Both
 * constructors bind the step collection to the carousel, build one dot per step, then render step
 * 0. Buttons and swipes both go through PreviousStep or NextStep, which call UpdateStepDisplay to
 * arrange the buttons and DisplayStep to move the solid dot and record _currentStep. Next on the
 * last step, and Skip at any time, pop the popup from the Rg popup navigation stack, and most
 * handlers send exceptions to RaygunHelper instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroPopupPage
    {
        /// <summary>
        /// Carousel items source; the parameterless constructor leaves it empty, so it shows no
        /// cards and builds no dots.
        /// </summary>
        ObservableCollection<IntroPopupStep> _steps = new ObservableCollection<IntroPopupStep>();
        /// <summary>
        /// Index of the shown step, starting at 0; only DisplayStep changes it, and only after
        /// finding a non-null step.
        /// </summary>
        int _currentStep;

        public IntroPopupPage()
        {
            try
            {
                InitializeComponent();

                StepDisplayCarousel.ItemsSource = _steps;

                // The dots must exist before UpdateStepDisplay runs, because UpdateStepCounter
                // looks them up in StepCounter.Children by step index.
                CreateStepCounter();

                UpdateStepDisplay(_currentStep);
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        public IntroPopupPage(List<IntroPopupStep> steps)
        {
            try
            {
                InitializeComponent();

                // Replaced before ItemsSource and CreateStepCounter so both use the supplied
                // steps; a null list throws here and is reported by the catch below.
                _steps = new ObservableCollection<IntroPopupStep>(steps);

                StepDisplayCarousel.ItemsSource = _steps;

                CreateStepCounter();

                UpdateStepDisplay(_currentStep);
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour beyond reporting any exception it throws.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {

                base.OnAppearing();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void CreateStepCounter()
        {
            try
            {
                foreach (IntroPopupStep step in _steps)
                {
                    Image stepImage = new Image
                    {
                        Source = "v_intro_dot.png",
                        HeightRequest = 16,
                        WidthRequest = 16

                    };
                    StepCounter.Children.Add(stepImage);
                }
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void UpdateStepDisplay(int newStep)
        {
            try
            {
                // Negative steps are ignored; with one step, index 0 takes the first branch, so it
                // shows Next and Skip, and Next then closes the popup.
                if (_steps != null && newStep >= 0)
                {
                    // First step: Previous is hidden and Next spans both grid columns.
                    if (newStep <= 0)
                    {
                        PreviousButtonLayout.IsVisible = false;
                        NextButton.Text = "Next";
                        Grid.SetColumn(NextButtonLayout, 0);
                        Grid.SetColumnSpan(NextButtonLayout, 2);
                        SkipButtonLabel.Text = "Skip Intro";
                    }
                    else if (newStep >= _steps.Count - 1)
                    {
                        // Last step, for example index 4 of five: Next reads Done and the skip
                        // label is emptied.
                        PreviousButtonLayout.IsVisible = true;
                        NextButton.Text = "Done";
                        Grid.SetColumn(NextButtonLayout, 1);
                        Grid.SetColumnSpan(NextButtonLayout, 1);
                        SkipButtonLabel.Text = "";
                    }
                    else
                    {
                        // Middle steps; this is the only branch that sets NextButton visible.
                        PreviousButtonLayout.IsVisible = true;
                        NextButton.IsVisible = true;
                        NextButton.Text = "Next";
                        Grid.SetColumn(NextButtonLayout, 1);
                        Grid.SetColumnSpan(NextButtonLayout, 1);
                        SkipButtonLabel.Text = "Skip Intro";
                    }

                    DisplayStep(newStep);
                }
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void DisplayStep(int stepNumber)
        {
            try
            {
                if (stepNumber < 0)
                {
                    return;
                }

                // The old dot is reset to hollow using the previous _currentStep before that index
                // is overwritten.
                UpdateStepCounter(_currentStep, "v_intro_dot.png");

                IntroPopupStep newStep = _steps[stepNumber];
                // A null step leaves _currentStep unchanged and fills no dot, while the old dot
                // stays hollow.
                if (newStep != null)
                {
                    _currentStep = stepNumber;

                    UpdateStepCounter(_currentStep, "v_intro_dotsolid.png");
                }
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void UpdateStepCounter(int step, string source)
        {
            try
            {
                // Children are in step order because CreateStepCounter adds one dot per step in
                // sequence.
                View control = StepCounter.Children[step];
                if (control != null && control is Image view)
                {
                    view.Source = source;
                }
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void PreviousButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PreviousStep();
                // The button updates the step state first and then moves the carousel itself.
                StepDisplayCarousel.SelectedIndex--;
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void PreviousStep()
        {
            // Already at the first step, so the display is left as it is.
            if (_currentStep <= 0)
            {
                return;
            }

            int nextStep = _currentStep - 1;
            UpdateStepDisplay(nextStep);
        }

        async void NextButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await NextStep();
                StepDisplayCarousel.SelectedIndex++;
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        async Task NextStep()
        {
            // On the last step Next closes the popup instead of advancing; with three steps that
            // is when _currentStep is 2.
            if (_currentStep >= _steps.Count - 1)
            {
                await PopupNavigation.Instance.PopAsync();
            }
            else
            {
                int nextStep = _currentStep + 1;
                UpdateStepDisplay(nextStep);
            }
        }

        async void SkipButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        async void StepDisplayCarousel_ItemSwiped(PanCardView.CardsView view, PanCardView.EventArgs.ItemSwipedEventArgs args)
        {
            // A left swipe advances and a right swipe goes back; this handler only updates step
            // state and dots and never sets SelectedIndex.
            if (args.Direction == PanCardView.Enums.ItemSwipeDirection.Left)
            {
                await NextStep();
            }
            if (args.Direction == PanCardView.Enums.ItemSwipeDirection.Right)
            {
                PreviousStep();
            }
        }

        void DemoPicture_Finish(object sender, CachedImageEvents.FinishEventArgs e)
        {
            try
            {
                // Lays out the carousel again once a picture finishes loading, so its cards are
                // measured with the loaded image.
                StepDisplayCarousel.ForceLayout();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }
    }
}
