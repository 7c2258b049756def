using UnityEngine;

namespace zaltanix.coreserver
{
    /// <summary>
    /// The player's country as sent with the login. No outside service is asked: it holds what the
    /// inspector sets.
    /// </summary>
    public class CallGeoIp : MonoBehaviour, ICallGeoIp
    {
        [SerializeField] private GeoIpResult _geoData = new GeoIpResult();

        public GeoIpResult geoData
        {
            get { return _geoData; }
        }
    }
}
