// Shared by the two ad SDK stand-ins (stubs/GoogleMobileAds, stubs/AudienceNetwork), which are
// not ad services: one switch per network for whether it fills requests (the host and the tests
// flip them), the banner on show for the host to click, how many banners are on the screen, and
// the later frame on which the SDKs answer, run from a hidden kept object as the SDKs call back
// on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdStandIn : MonoBehaviour
{
    public static bool admobFills = true;
    public static bool audienceFills = true;

    // A click on the banner shown, if one is.
    public static Action bannerClick;

    // Banners shown and not yet destroyed.
    public static int bannersOnScreen;

    // A banner put on the screen (+1) or taken off (-1), printed with how many are there.
    internal static void onScreen(string what, int change)
    {
        bannersOnScreen += change;
        Debug.Log(what + ", banners on screen: " + bannersOnScreen);
    }

    static AdStandIn runner;
    List<Action> queue = new List<Action>();

    public static void reset()
    {
        admobFills = audienceFills = true;
        bannerClick = null;
        bannersOnScreen = 0;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
    }

    internal static void later(Action answer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~Ads");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdStandIn>();
        }
        runner.queue.Add(answer);
    }

    void Update()
    {
        List<Action> now = queue;
        queue = new List<Action>();
        foreach (Action answer in now) answer();
    }
}
