// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System;

namespace Rg.Plugins.Popup.Exceptions
{
    /// <summary>Raised when the popup plugin can't be set up on the platform (the Android head catches it
    /// around its plugin start).</summary>
    public class RGInitialisationException : Exception
    {
        public RGInitialisationException(string message) : base(message)
        {
        }
    }
}
