// Stands in for Xamarin.CommunityToolkit.Markup, which no registry here serves.
// Written from InfoLibraryPage.6: new Label { ... }.Bind(Label.TextProperty, path, converter: ...) sets a
// binding on the view and hands the view back, so calls chain.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class BindableObjectExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".", IValueConverter converter = null)
            where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path, converter: converter));
            return bindable;
        }

        // Written from VoicemailHistoryPage.VoicemailTemplate.xaml.cs: new UserAvatarNew { ... }.Bind(...).Invoke(avatar => ...) runs the
        // action on the view and hands the view back, so calls chain.
        public static TBindable Invoke<TBindable>(this TBindable bindable, System.Action<TBindable> action)
            where TBindable : BindableObject
        {
            action?.Invoke(bindable);
            return bindable;
        }
    }
}
