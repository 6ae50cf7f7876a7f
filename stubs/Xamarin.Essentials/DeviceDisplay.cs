// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
namespace Xamarin.Essentials
{
    /// <summary>The phone's screen: 1080 x 2340 pixels at density 3 (360 x 780 device-independent units).</summary>
    public static class DeviceDisplay
    {
        private static bool _keepScreenOn;

        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 3);

        public static bool KeepScreenOn
        {
            get => _keepScreenOn;
            set
            {
                _keepScreenOn = value;
                DeviceHost.Record($"keep screen on: {value}");
            }
        }
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>Pixels.</summary>
        public double Width { get; }

        /// <summary>Pixels.</summary>
        public double Height { get; }

        /// <summary>Pixels per device-independent unit.</summary>
        public double Density { get; }
    }
}
