/*
 * Holds a latitude and longitude, plus a bearing that may be null.
 */
namespace Dialogs
{
    public class GeoPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Bearing { get; set; }
    }
}
