/*
 * Builds one intro popup section that shows a demo picture, its caption and a description, all
 * supplied as strings when it is constructed.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroPopupSection : ContentView
    {
        public IntroPopupSection(String demoPictureSource, String demoPictureLabel, String description)
        {
            // This call must come first, because it creates the named XAML elements that the lines
            // below assign to.
            InitializeComponent();
            DemoPicture.Source = demoPictureSource;
            DemoPictureLabel.Text = demoPictureLabel;
            Description.Text = description;
        }
    }
}
