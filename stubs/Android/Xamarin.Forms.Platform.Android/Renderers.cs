// Stand-in for Xamarin.Forms' Android renderers (Xamarin.Forms.Platform.Android). No registry here serves a usable
// build: the served Xamarin.Forms package ships it only for MonoAndroid (the Android workload, which isn't here).
// A renderer here holds its element and its native view; there is no screen.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public void SetElement(TElement element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) { Control = control; }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        /// <summary>Makes the native text field for a new entry and shows the entry's text in it.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new FormsEditText(Context));
            Control.Text = e.NewElement.Text ?? string.Empty;
        }
    }

    /// <summary>The renderer for elements that have no renderer of their own.</summary>
    internal sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context) { }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            if (bindable == null) throw new ArgumentNullException(nameof(bindable));
            return renderers.TryGetValue(bindable, out var renderer) ? renderer : null;
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            if (bindable == null) throw new ArgumentNullException(nameof(bindable));
            renderers.AddOrUpdate(bindable, value);
        }

        /// <summary>
        /// A new renderer for the element: the one an [ExportRenderer] in a loaded assembly names for the element's
        /// type (or its nearest base type), else the default renderer; the element is set on it.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            Type rendererType = null;
            var exports = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>())
                .ToList();
            for (var t = element.GetType(); t != null && rendererType == null; t = t.BaseType)
                rendererType = exports.FirstOrDefault(x => x.Target == t)?.Handler;
            var renderer = rendererType == null
                ? new DefaultRenderer(context)
                : (IVisualElementRenderer)Activator.CreateInstance(rendererType, context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
