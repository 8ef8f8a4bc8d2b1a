// Stand-in for System.Device.Location.GeoCoordinate (the phone's location API; not in .NET, and no NuGet
// package serves it under that namespace): a latitude and a longitude.
namespace System.Device.Location
{
    public class GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }
}
