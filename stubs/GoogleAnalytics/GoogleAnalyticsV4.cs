// Stand-in for the Google Analytics v4 plugin (outside service): only the members the game calls; it sends nothing and records the screens.
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
    static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    /// <summary>The screen names logged, in order.</summary>
    public readonly List<string> Screens = new List<string>();

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    public void LogScreen(string title)
    {
        Screens.Add(title);
    }
}
