// Stand-in for the publisher's AGameUtils store-link helper (outside package): only the members the game calls.
using UnityEngine;

/// <summary>Opens the store pages through Application.OpenURL.</summary>
public static class AGameUtils
{
    /// <summary>The game's own store page, to rate it.</summary>
    public static void rateUsLink()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>The publisher's page in the store.</summary>
    public static void moreAppsLink()
    {
        Application.OpenURL("market://search?q=pub:publisher");
    }
}
