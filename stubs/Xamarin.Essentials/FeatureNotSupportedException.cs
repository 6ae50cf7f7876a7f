// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;

namespace Xamarin.Essentials
{
    /// <summary>The phone can't do what was asked.</summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }
}
