using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchSavesDefaultsOnceAndALaterLaunchKeepsChanges()
    {
        Load(0);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal(-1, PlayerPrefs.GetInt("SnipersPurchased"));

        PlayerPrefs.SetInt("UnlockedLevels", 4);
        PlayerPrefs.Save();
        Engine.Reset();
        PlayerPrefs.Load();
        Load(0);

        Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevels"));
    }
}
