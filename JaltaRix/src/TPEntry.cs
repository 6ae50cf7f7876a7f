using System;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The app's entry. The Android renderer (TPEntryRenderer) removes the native underline and
    /// calls OnBackspacePressed when backspace is pressed in an empty field, so code-entry pages
    /// can move focus back to the previous box.
    /// </summary>
    public class TPEntry : Entry
    {
        public event EventHandler OnBackspace;

        public TPEntry()
        {
        }

        public void OnBackspacePressed()
        {
            OnBackspace?.Invoke(this, EventArgs.Empty);
        }
    }
}
