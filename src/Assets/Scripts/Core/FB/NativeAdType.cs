/*
 * Internal choice between a full native ad and a native banner ad.
 */
namespace AudienceNetwork
{
    internal enum NativeAdType
    {
        NativeAd,
        NativeBannerAd
    };
}
