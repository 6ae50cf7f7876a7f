// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    /// <summary>The phone the app runs on here: an Android 13 phone, which is this machine run by the phone host.</summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Here Model gives the host's OS description, while Xamarin.Essentials gives the device's
        /// model name.
        /// </summary>
        public static string Model => RuntimeInformation.OSDescription;

        public static string Manufacturer => "PhoneHost";

        public static string Name => Environment.MachineName;

        public static string VersionString => "13";

        public static Version Version => new Version(13, 0);

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public enum DeviceType
    {
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;
    }

    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        private DeviceIdiom(string name)
        {
            _name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => _name ?? string.Empty;
    }
}
