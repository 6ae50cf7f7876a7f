// Stands in for Rg.Plugins.Popup, which no registry here serves.
// The app's XAML names the package by its URI (xmlns:animations="http://rotorgames.com", also as pages1 and
// animations1) for PopupPage.Animation, MoveAnimation, FadeAnimation and ScaleAnimation; these map that URI to
// the namespaces holding them.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]
