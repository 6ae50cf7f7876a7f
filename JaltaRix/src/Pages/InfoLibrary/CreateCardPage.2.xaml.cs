using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Helpers.UI;
using JaltaRix.Helpers.UI.Telerik;
using JaltaRix.TPControls;
using JaltaRix.Telerik;
using JaltaRix.ViewModels.InfoLibrary;
using ALRITRA.Core.Mobile.BL;
using ALRITRA.Core.Mobile.BL.Mapping;
using ALRITRA.Core.Mobile.Caches;
using ALRITRA.Core.Mobile.DL;
using ALRITRA.Core.Mobile.DL.Twil;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Pages.InfoLibrary;

public partial class CreateCardPage : BaseContentPage
{
	public CreateCardPage(CardType cardType, CreateCardParams createCardParams)
	{
		InitializeComponent();
		BindingContext = new CreateCardViewModel(cardType, createCardParams);
	}
    
    /// <summary> If value is true, label goes red, border goes red, background goes light gray. Otherwise, label goes black, border goes gray, background goes transparent. </summary>
    private async void tpEntry_ShowErrorBorder(object value, bool fromTarget, object source)
    {
        // Values that are not bool are ignored, so a null or other-typed value changes no colors.
        if (!(value is bool))
            return;
        // The label is looked up by the entry's ClassId, so each entry's ClassId has to match the
        // x:Name of its label, and the entry must sit directly inside a Frame.
        var label = this.FindByName<Label>($"{(source as BindableObject).ClassId}");
        var frame = (source as TPEntry).Parent as Frame;

        // Color changes are marshalled to the main thread because these handlers may be raised
        // from a non-UI thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            label.TextColor = (bool)value ? Color.Red : Color.Black;
            frame.BorderColor = (bool)value ? Color.Red : Color.FromHex("#979797");
            frame.BackgroundColor = (bool)value ? Color.LightGray : Color.Transparent;
        });
    }

    /// <summary> If param is true, "Create" button gets a teal background. Otherwise, the button gets a gray background. </summary>
    private async void Button_PassValidation(object sender, bool fieldsPassValidation)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            CreateCardButton.BackgroundColor = fieldsPassValidation ? Color.FromHex("#0A6968") : Color.LightGray;

            // The label is set to white in both states, so only the background shows whether
            // validation passed.
            CreateCardButtonLabel.TextColor = Color.White;
        });
    }

    /// <summary> Switches the color of the frame and its icon when a user expands an additional field. </summary>
    private async void AddFieldsFrame_BackgroundColorChanged(object sender, bool value)
    {
        var frame = sender as Frame;
        // The frame's ClassId has to match the x:Name of its icon Image.
        var image = this.FindByName<Image>($"{frame.ClassId}");

        MainThread.BeginInvokeOnMainThread(() =>
        {
            frame.BackgroundColor = Color.FromHex(value ? "#d1ede3" : "#68c4a4");

            image.Source = value ? "minus_black.png" : "plus_regular_dark_teal.png";
        });
    }
}
