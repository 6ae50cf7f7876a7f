/*
 * Wraps a single Editor in a white, shadowless Frame with 13-unit rounded corners and no padding;
 * the frame's border colour comes from application resources.
 */
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Entries
{
    public class PrimaryEditor : Frame
    {
        #region Properties

        /// <summary>
        /// Replacing this property after construction does not change Content, which keeps the
        /// Editor created in the constructor.
        /// </summary>
        public Editor editorControl { get; set; }

        #endregion

        #region Constructor

        public PrimaryEditor()
        {
            // The EditorBorderColor key must hold a Color, because the result is unboxed to Color
            // without checking what TryGetValue returned.
            Application.Current.Resources.TryGetValue("EditorBorderColor", out object editorBorderColor);
            this.BorderColor = (Color) editorBorderColor;
            this.BackgroundColor = Color.White;
            this.HasShadow = false;
            this.CornerRadius = 13;
            this.Margin = new Thickness(0, 8);
            this.Padding = new Thickness(0);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.Fill;

            this.editorControl = new Editor
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Placeholder = "Enter a value",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            Content = editorControl;
        }

        #endregion
    }
}
