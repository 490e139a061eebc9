/*
 * Enumerates native ad types; CustomTemplate is its only member, and so also its default.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType {
        CustomTemplate
    }
}
