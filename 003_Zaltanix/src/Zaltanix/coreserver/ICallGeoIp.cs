/*
 * Supplies the geo data; CallGeoIp returns an inspector-set value.
 */
namespace zaltanix.coreserver
{
    public interface ICallGeoIp
    {
        GeoIpResult geoData { get; }
    }
}
