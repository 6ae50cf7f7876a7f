/*
 * A titled, bordered text editor with bindable properties for its text, title, sizes, spacing,
 * character limit and border colours. Handlers for the inner editor pass its focus, unfocus,
 * completion and text-change notifications on to this view's own events. When HighlightOnFocus is
 * set, focusing thickens the frame border and switches it to the highlight colour, and unfocusing
 * restores it. Any exception thrown while raising these events is reported through RaygunHelper
 * and not rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormEditor : ContentView
    {
        #region Properties
        /// <summary>
        /// Binds two-way by default with an empty-string default, so text typed into the editor
        /// flows back to a bound source without any mode set in the binding.
        /// </summary>
        public new static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FormEditor), string.Empty, BindingMode.TwoWay);

        public new string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(FormEditor), string.Empty, BindingMode.TwoWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// TitleFontSize and EditorFontSize both default to 18.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(int), typeof(FormEditor), 18, BindingMode.TwoWay);

        public int TitleFontSize
        {
            get => (int)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        public static readonly BindableProperty EditorFontSizeProperty = BindableProperty.Create(nameof(EditorFontSize), typeof(int), typeof(FormEditor), 18, BindingMode.TwoWay);

        public int EditorFontSize
        {
            get => (int)GetValue(EditorFontSizeProperty);
            set => SetValue(EditorFontSizeProperty, value);
        }

        /// <summary>
        /// EditorHeight defaults to 90.
        /// </summary>
        public static readonly BindableProperty EditorHeightProperty = BindableProperty.Create(nameof(EditorHeight), typeof(int), typeof(FormEditor), 90, BindingMode.TwoWay);

        public int EditorHeight
        {
            get => (int)GetValue(EditorHeightProperty);
            set => SetValue(EditorHeightProperty, value);
        }

        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(int), typeof(FormEditor), 10, BindingMode.TwoWay);

        public int Spacing
        {
            get => (int)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>
        /// MaxCharacterLength defaults to 500.
        /// </summary>
        public static readonly BindableProperty MaxCharacterLengthProperty = BindableProperty.Create(nameof(MaxCharacterLength), typeof(int), typeof(FormEditor), 500, BindingMode.TwoWay);

        public int MaxCharacterLength
        {
            get => (int)GetValue(MaxCharacterLengthProperty);
            set => SetValue(MaxCharacterLengthProperty, value);
        }

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(FormEditor), Color.FromHex("#7a7b87"), BindingMode.TwoWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Defaults to false, which leaves the border at BorderColor while the editor is focused.
        /// </summary>
        public static readonly BindableProperty HighlightOnFocusProperty = BindableProperty.Create(nameof(HighlightOnFocus), typeof(bool), typeof(FormEditor), false, BindingMode.TwoWay);

        public bool HighlightOnFocus
        {
            get => (bool)GetValue(HighlightOnFocusProperty);
            set => SetValue(HighlightOnFocusProperty, value);
        }

        public static readonly BindableProperty HighlightBorderColorProperty = BindableProperty.Create(nameof(HighlightBorderColor), typeof(Color), typeof(FormEditor), Color.FromHex("#0d868e"), BindingMode.TwoWay);

        public Color HighlightBorderColor
        {
            get => (Color)GetValue(HighlightBorderColorProperty);
            set => SetValue(HighlightBorderColorProperty, value);
        }
        #endregion
        #region Events
        /// <summary>
        /// These are parameterless Action events, so subscribers learn only that the event
        /// happened, not which control raised it.
        /// </summary>
        public event Action OnFocused, OnUnfocused, OnCompleted;
        public event EventHandler<Xamarin.Forms.TextChangedEventArgs> TextChanged;
        #endregion
        #region Constructor
        public FormEditor()
        {
            InitializeComponent();
        }
        #endregion
        #region EventHandler
        /// <summary>
        /// The highlight is queued before OnFocused is raised. Exceptions from queuing it or from
        /// subscribers are sent to RaygunHelper, so they never reach the caller.
        /// </summary>
        void FormEditorControl_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                if (HighlightOnFocus)
                {
                    EnableHighlightColor(true);
                }
                OnFocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Both branches queue their change on the main thread, so this can be called from any
        /// thread. The border updates only once the queued action runs, after the calling handler
        /// has returned. Focus gives a 2-unit border bound to HighlightBorderColor, and unfocus
        /// gives a 1-unit border bound to BorderColor.
        /// </summary>
        private void EnableHighlightColor(bool enabled)
        {
            if (enabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FormEditorFrame.BorderWidth = 2;
                    // The binding path is a property name, which is resolved against
                    // FormEditorFrame's BindingContext. The border colour follows
                    // HighlightBorderColor only if that context exposes it.
                    FormEditorFrame.SetBinding(Xamarin.Forms.Button.BorderColorProperty, nameof(HighlightBorderColor));
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FormEditorFrame.BorderWidth = 1;
                    FormEditorFrame.SetBinding(Xamarin.Forms.Button.BorderColorProperty, nameof(BorderColor));
                });
            }
        }

        /// <summary>
        /// This mirrors the focus handler: it reverts the highlight only when HighlightOnFocus is
        /// true, then raises OnUnfocused, and reports any exception instead of throwing it.
        /// </summary>
        void FormEditorControl_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                if (HighlightOnFocus)
                {
                    EnableHighlightColor(false);
                }
                OnUnfocused?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Catches and reports any exception from OnCompleted subscribers so it does not propagate.
        /// </summary>
        void FormEditorControl_Completed(object sender, EventArgs e)
        {
            try
            {
                OnCompleted?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The focus request is queued on the main thread, so callers on other threads may use this
        /// method. Focus is not yet applied when the method returns.
        /// </summary>
        public void FocusEditor()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FormEditorControl.Focus();
            });
        }
        /// <summary>
        /// Passes on the inner editor as the sender, not this FormEditor, along with the original
        /// event arguments unchanged.
        /// </summary>
        void FormEditorControl_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                TextChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
    }
}
