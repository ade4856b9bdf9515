// Stands in for Xamarin.Essentials' DeviceInfo, DevicePlatform, DeviceIdiom and DeviceType: the
// stand-in phone is an Android device running on this machine.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Model, name and version come from the host, Manufacturer is fixed and DeviceType always
    /// Virtual; Xamarin.Essentials reads the Android device.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Model => RuntimeInformation.OSDescription;

        public static string Manufacturer => "unknown";

        public static string Name => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Xamarin.Essentials also defines UWP, macOS, tvOS, watchOS and Tizen.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom
    {
        private readonly string name;

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name ?? string.Empty;
    }
}
