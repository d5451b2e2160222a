/*
 * Ad network choices for interstitial and banner ads, where only interstitials list Vungle, plus
 * vertical and horizontal ad placement.
 */
namespace CI.WSANative.Advertising
{
    public enum WSAInterstitialAdType
    {
        AdDuplex,
        Microsoft,
        Vungle,
    }

    public enum WSABannerAdType
    {
        AdDuplex,
        Microsoft,
    }

    public enum WSAAdVerticalPlacement
    {
        Top,
        Bottom,
        Centre
    }

    public enum WSAAdHorizontalPlacement
    {
        Left,
        Right,
        Centre
    }
}
