/*
 * Serializable holder for a country code, empty by default, so Unity can edit it in the inspector.
 */
using System;

namespace zaltanix.coreserver
{
    [Serializable]
    public class GeoIpResult
    {
        public string countryCode = "";
    }
}
