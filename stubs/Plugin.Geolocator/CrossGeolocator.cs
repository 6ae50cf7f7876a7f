// Stands in for the Xam.Plugin.Geolocator package, which no registry here serves.
// Written from LawyerPage, which checks IsSupported and IsGeolocationAvailable before asking for a position
// and the addresses at it. This machine has no location source and no geocoder: geolocation is reported
// as not available, a position request fails, and an address lookup finds nothing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static bool IsSupported => true;

        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    internal sealed class GeolocatorImplementation : IGeolocator
    {
        public bool IsGeolocationAvailable => false;

        public Task<Position> GetPositionAsync(TimeSpan timeout) =>
            Task.FromException<Position>(new InvalidOperationException("No location source on this machine."));

        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position) =>
            Task.FromResult<IEnumerable<Address>>(new List<Address>());
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }

        Task<Position> GetPositionAsync(TimeSpan timeout);

        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position);
    }

    public class Position
    {
    }

    public class Address
    {
        public string Locality { get; set; }

        public string AdminArea { get; set; }

        public string PostalCode { get; set; }
    }
}
