/*
 * Result of a request for location access: allowed, denied, or unspecified.
 */
namespace CI.WSANative.Geolocation
{
    public enum WSAGeolocationAccessStatus
    {
        Unspecified,
        Allowed,
        Denied
    }
}
