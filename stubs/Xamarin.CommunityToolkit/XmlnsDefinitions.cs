// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// The app's XAML names the toolkit by its URI (xmlns:xct="http://xamarin.com/schemas/2020/toolkit") for
// ShadowEffect and MediaElement; these map that URI to the namespaces holding them.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Core")]
