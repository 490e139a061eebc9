using UnityEngine;

/// <summary>
/// Ad control class to manage ads through their lifetime
/// </summary>
public static class AdController
{
    public static bool AdsPreloaded = false; //if ads are loaded
    public static bool InterstitialShown = false; //if interstitial has been shown
    public static bool InterstitialLoaded = false; //if next interstitial is loaded
    /// <summary>
    /// True reloads AdMob after an interstitial closes; false reloads Audience Network.
    /// AdmobFirstBanner works the same for banners.
    /// </summary>
    public static bool AdmobFirstInsterstitial = false; //if admob is the first interstitial I know it is confusing
    public static bool AdmobFirstBanner = false;  //if admob is the first banner
    public static bool ShowAdTime = false;
}
