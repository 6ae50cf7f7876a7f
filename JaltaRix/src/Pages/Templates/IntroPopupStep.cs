/*
 * Holds the data for one intro step: a picture, a title, a description and an optional video URL.
 * The data is set through either constructor or the public settable properties.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    public class IntroPopupStep
    {
        public String Picture { get; set; }
        public String StepTitle { get; set; }
        public String StepDescription { get; set; }
        public String VideoURL{ get; set; }

        /// <summary>
        /// Without a video, VideoURL is left null, so a reader of VideoURL must handle null.
        /// </summary>
        public IntroPopupStep(String picture, String stepTitle, String stepDescription)
        {
            Picture = picture;
            StepTitle = stepTitle;
            StepDescription = stepDescription;
        }
        /// <summary>
        /// The same as the three-argument constructor, but it also stores the video URL.
        /// </summary>
        public IntroPopupStep(string picture, string stepTitle, string stepDescription, string videoUrl) {
            Picture = picture;
            StepTitle = stepTitle;
            StepDescription = stepDescription;
            VideoURL = videoUrl;
        }
    }
}
