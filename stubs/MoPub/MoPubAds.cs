// Stand-in for the MoPub ads plugin (outside service): only the members the game calls; it shows no ads and records each call.
using System.Collections.Generic;

public enum MoPubAdPosition { TopLeft }

/// <summary>The ad service: every call is added to Calls as "name arguments"; nothing is shown.</summary>
public static class MoPubAds
{
    /// <summary>PlayerPrefs key that is 1 once ads are removed.</summary>
    public const string _RemoveAdPrefs = "RemoveAds";
    public const string _bannerAdUnitId = "banner-ad-unit";
    public const string _interstitialOnStartId = "interstitial-on-start-ad-unit";
    public const string _interstitialOnGpEndId = "interstitial-on-gameplay-end-ad-unit";

    public static readonly List<string> Calls = new List<string>();

    public static void initBanner(string adUnitId, MoPubAdPosition position) { Calls.Add("initBanner " + adUnitId + " " + position); }

    public static void loadAd(string adUnitId) { Calls.Add("loadAd " + adUnitId); }

    public static void showAd(string adUnitId) { Calls.Add("showAd " + adUnitId); }

    public static void showBanner() { Calls.Add("showBanner"); }

    public static void hideBanner() { Calls.Add("hideBanner"); }

    public static void destroyBanner() { Calls.Add("destroyBanner"); }
}
