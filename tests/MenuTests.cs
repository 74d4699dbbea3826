/*
 * Drives the menu scene (scene index 0) through first-launch defaults, panel navigation into
 * gameplay and back, the quit dialog, level and sniper selection, swapping weapon types, store
 * purchases and the store link. Menu loads scene 0 and runs one frame so start-up code has
 * finished. Click calls a handler directly and then runs a frame, skipping input. OpenGunPanel
 * chains these to reach the gun panel. Ad requests are checked through MoPubAds.Calls and saved
 * values through PlayerPrefs, at times after PlayerPrefs.Load to read back what was saved.
 * LevelSelection.slider is reset to 0 before tests that depend on where the level panel starts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchSavesDefaultsOnceAndALaterLaunchKeepsChanges()
    {
        // The first launch writes defaults: one unlocked level and no purchased snipers.
        Load(0);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal(-1, PlayerPrefs.GetInt("SnipersPurchased"));

        PlayerPrefs.SetInt("UnlockedLevels", 4);
        PlayerPrefs.Save();
        // Saving, resetting the engine and loading the prefs again models a later launch; the kept
        // 4 shows the defaults are written only when missing.
        Engine.Reset();
        PlayerPrefs.Load();
        Load(0);

        Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    static void Menu()
    {
        Load(0);
        Engine.Frame();
    }

    static void Click(Action onClick)
    {
        onClick();
        Engine.Frame();
    }

    static void Escape()
    {
        // The key is held for one frame and then released without another frame, so the next frame
        // sees it up again.
        Engine.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Escape, false);
    }

    static void OpenGunPanel()
    {
        LevelSelection.slider = 0;
        Menu();
        Click(Scenes.Panels.Play);
        Click(Scenes.Panels.Next);
    }

    static void AssertLevel(int level, string image, int savedLevel)
    {
        Assert.Equal(level.ToString(), Scenes.LevelSelect.levelNoText.text);
        Assert.Equal(RegionSelectionScript.missionObjectives[level - 1], Scenes.LevelSelect.missionText.text);
        Assert.Equal(image, Scenes.LevelSelect.levelView.sprite.name);
        // Both the pref and LEVEL_NO are checked, because a locked level is shown without being
        // saved.
        Assert.Equal(savedLevel, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(savedLevel, GameConstants.LEVEL_NO);
    }

    /// <summary>The gun panel shows the sniper with its stat bars at a quarter times its factors.</summary>
    static void AssertSniper(string name, string image, bool locked, params float[] factors)
    {
        Transform g = Scenes.GunPanel.transform;
        Assert.Equal(name, g.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(image, Scenes.Guns.sniperImage.sprite.name);
        // Child 4 is the lock overlay, and Next is interactable only when the sniper is unlocked.
        Assert.Equal(locked, g.GetChild(4).gameObject.activeSelf);
        Assert.Equal(!locked, g.Find("Next").GetComponent<Button>().interactable);
        for (int i = 0; i < 4; i++)
            Assert.Equal(0.25f * factors[i], g.GetChild(5 + i).GetChild(0).GetComponent<Image>().fillAmount, 4);
    }

    /// <summary>Only guns[index] is shown in the weapon menu, under its name sprite, with its saved value.</summary>
    static void AssertGun(GameObject[] guns, int index, string sprite, string key, int value)
    {
        GameObject[] all = Scenes.GunsType.Snipers.Concat(Scenes.GunsType.Rifles).ToArray();
        // Snipers and rifles are searched together, so a second visible gun of either type fails
        // the check.
        Assert.Equal(new[] { guns[index] }, all.Where(g => g.activeSelf));
        Assert.Equal(sprite, Scenes.GunsType.GunName.GetComponent<Image>().sprite.name);
        Assert.Equal(value, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void PanelsOpenInTurnNextLoadsTheLevelAndTheLevelReturnsToLevelSelection()
    {
        LevelSelection.slider = 0;
        MoPubAds.Calls.Clear();
        Menu();
        // Start-up order: banner set up, two interstitials loaded, then the banner shown.
        Assert.Equal(new[] { "initBanner banner-ad-unit TopLeft", "loadAd interstitial-on-start-ad-unit",
            "loadAd interstitial-on-gameplay-end-ad-unit", "showBanner" }, MoPubAds.Calls);
        Assert.True(Scenes.Panels.removeAd.activeSelf);
        Assert.True(Scenes.MainPanel.activeSelf);

        Click(Scenes.Panels.Play);
        Assert.False(Scenes.MainPanel.activeSelf);
        Assert.True(Scenes.LevelPanel.activeSelf);
        // Opening the level panel shows the start interstitial.
        Assert.Equal("showAd interstitial-on-start-ad-unit", MoPubAds.Calls.Last());
        Click(Scenes.Panels.Back);
        Assert.True(Scenes.MainPanel.activeSelf);
        Assert.False(Scenes.LevelPanel.activeSelf);

        Click(Scenes.Panels.Play);
        Click(Scenes.Panels.Next);
        Assert.False(Scenes.LevelPanel.activeSelf);
        Assert.True(Scenes.GunPanel.activeSelf);
        Scenes.Panels.Next();
        // The loading screen shows at once, and the scene changes to GamePlay one frame later.
        Assert.True(Scenes.Panels.loadingScreen.activeSelf);
        Engine.Frame();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);

        // Back from level 1 as its Next-level button leaves the saved values.
        PlayerPrefs.SetInt("UnlockedLevels", 2);
        PlayerPrefs.SetInt("LevelNo", 2);
        PlayerPrefs.SetInt("LoadLevel", 2);
        Menu();
        Assert.False(Scenes.MainPanel.activeSelf);
        Assert.True(Scenes.LevelPanel.activeSelf);
        Assert.False(Scenes.LevelPanel.transform.Find("Back").GetComponent<Button>().interactable);
        Assert.Equal("2", Scenes.LevelSelect.levelNoText.text);
        // The menu opens straight on level 2 with Back disabled, and clears LoadLevel so the jump
        // happens once.
        Assert.Equal(-1, PlayerPrefs.GetInt("LoadLevel"));
    }

    [Fact]
    public void EscapeAsksBeforeQuittingAndYesSavesAndQuits()
    {
        Menu();
        PlayerPrefs.SetInt("UnlockedLevels", 2);
        Click(Scenes.Panels.Play);
        // With 2 levels unlocked, the right arrow saves level 2, which the quit below keeps.
        Click(Scenes.LevelSelect.RightButtonClicked);
        MoPubAds.Calls.Clear();

        Escape();
        Assert.True(Scenes.Panels.dialog_Exit.activeSelf);
        // The exit dialog mutes every panel's audio, and Escape makes no ad calls of its own.
        Assert.All(Scenes.Panels.panels, p => Assert.False(p.GetComponent<AudioSource>().enabled));
        Assert.Equal(new[] { "showAd interstitial-on-start-ad-unit" }, MoPubAds.Calls);
        Click(Scenes.Panels.NoButtonPressed);
        Assert.False(Scenes.Panels.dialog_Exit.activeSelf);
        Assert.All(Scenes.Panels.panels, p => Assert.True(p.GetComponent<AudioSource>().enabled));
        Assert.False(Engine.QuitRequested);

        Escape();
        Click(Scenes.Panels.YesButtonPressed);
        Assert.True(Engine.QuitRequested);
        PlayerPrefs.Load();
        // Quitting saves LoadLevel as -1 and keeps the chosen level 2.
        Assert.Equal(-1, PlayerPrefs.GetInt("LoadLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNo"));
    }

    [Fact]
    public void LevelArrowsShowEachLevelAndSaveOnlyUnlockedOnes()
    {
        Menu();
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        PlayerPrefs.SetInt("LevelNo", 2);
        Click(Scenes.Panels.Play);
        AssertLevel(2, "Level2", 2);

        Click(Scenes.LevelSelect.LeftButtonClicked);
        AssertLevel(1, "Level1", 1);
        Click(Scenes.LevelSelect.RightButtonClicked);
        Click(Scenes.LevelSelect.RightButtonClicked);
        AssertLevel(3, "Level3", 3);
        Click(Scenes.LevelSelect.RightButtonClicked);
        // Level 4 is shown with its locked image, but the saved level stays at 3.
        AssertLevel(4, "LevelLocked4", 3);
    }

    [Fact]
    public void SniperArrowsShowEachSniperAndLockTheUnpurchasedOnes()
    {
        OpenGunPanel();
        AssertSniper("L96", "Sniper1", false, 2f, 2.25f, 2.5f, 2.35f);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedSniper"));

        Click(Scenes.Guns.RightButtonClicked);
        AssertSniper("M107", "Sniper2", true, 2.5f, 2.5f, 2.85f, 2.6f);
        // Moving onto a locked sniper leaves the saved selection at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedSniper"));
        Click(Scenes.Guns.LeftButtonClicked);
        AssertSniper("L96", "Sniper1", false, 2f, 2.25f, 2.5f, 2.35f);
    }

    [Fact]
    public void WeaponMenuStepsThroughTheChosenTypeAndSwapSwitchesIt()
    {
        OpenGunPanel();
        // No gun is shown until a type is swapped in.
        Assert.DoesNotContain(Scenes.GunsType.Snipers.Concat(Scenes.GunsType.Rifles), g => g.activeSelf);

        Click(Scenes.Swap.SwapGunType);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedGunType"));
        // After switching to rifles (type 2), the swap button shows the sniper sprite, the type it
        // would switch to.
        Assert.Same(Scenes.Swap.sniper, Scenes.Swap.swap_button.GetComponent<Image>().sprite);
        AssertGun(Scenes.GunsType.Rifles, 0, "RifleName1", "SRifle", 6);
        // SRifle takes each rifle's own value as it is shown: 6, 7, 9 and 8 for rifles 1 to 4.
        int[] saved = { 6, 7, 9, 8 };
        for (int i = 1; i < 4; i++)
        {
            Click(Scenes.GunsType.Right);
            AssertGun(Scenes.GunsType.Rifles, i, "RifleName" + (i + 1), "SRifle", saved[i]);
        }
        Click(Scenes.GunsType.Right);
        // A Right click on the last rifle stays on it, and Left then steps back to the third.
        AssertGun(Scenes.GunsType.Rifles, 3, "RifleName4", "SRifle", 8);
        Click(Scenes.GunsType.Left);
        AssertGun(Scenes.GunsType.Rifles, 2, "RifleName3", "SRifle", 9);

        Click(Scenes.Swap.SwapGunType);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedGunType"));
        Assert.Same(Scenes.Swap.rifle, Scenes.Swap.swap_button.GetComponent<Image>().sprite);
        AssertGun(Scenes.GunsType.Snipers, 0, "SniperName1", "PSniper", 1);
        Click(Scenes.GunsType.Right);
        AssertGun(Scenes.GunsType.Snipers, 1, "SniperName2", "PSniper", 2);

        Click(Scenes.Panels.Back);
        Click(Scenes.Panels.Next);
        // Leaving and reopening the gun panel starts the snipers again from the first.
        AssertGun(Scenes.GunsType.Snipers, 0, "SniperName1", "PSniper", 1);
    }

    [Fact]
    public void StorePurchasesRemoveAdsAndUnlockSnipersAndNothingUnlocksWithoutOne()
    {
        // IAPPlugin keeps the handlers of earlier menus subscribed (IAPHandler never unsubscribes
        // and the stand-in has no way to clear them); they write the same values.
        MoPubAds.Calls.Clear();
        Menu();
        Button removeAds = Scenes.Store._removeAds[0], unlockGuns = Scenes.Store._unlockGuns;
        Click(Scenes.Panels.Play);
        Assert.True(removeAds.gameObject.activeSelf);
        Assert.True(unlockGuns.gameObject.activeSelf);
        // Neither purchase flag is set yet, and the banner is still up.
        Assert.Equal(0, PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs));
        Assert.Equal(-1, PlayerPrefs.GetInt("SnipersPurchased"));
        Assert.Contains("showAd interstitial-on-start-ad-unit", MoPubAds.Calls);
        Assert.DoesNotContain("destroyBanner", MoPubAds.Calls);

        IAPPlugin.PurchaseSucceeded("com.norbevan.removeads");
        IAPPlugin.PurchaseSucceeded("com.norbevan.gunspurchase");
        // Each successful purchase hides its button; remove-ads also destroys the banner, and both
        // flags are saved as 1.
        Assert.False(removeAds.gameObject.activeSelf);
        Assert.False(unlockGuns.gameObject.activeSelf);
        Assert.Contains("destroyBanner", MoPubAds.Calls);
        PlayerPrefs.Load();
        Assert.Equal(1, PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs));
        Assert.Equal(1, PlayerPrefs.GetInt("SnipersPurchased"));

        MoPubAds.Calls.Clear();
        Menu();
        Click(Scenes.Panels.Play);
        // With ads removed, a new menu makes no ad calls at all and hides its remove-ads button.
        Assert.Empty(MoPubAds.Calls);
        Assert.False(Scenes.Panels.removeAd.activeSelf);
    }

    [Fact]
    public void MoreAppsOpensTheStoreAndDialogsShowTheSavedTotals()
    {
        Menu();
        Click(Scenes.Panels.MoreApps);
        // More Apps opens exactly one store search link.
        Assert.Equal(new[] { "market://search?q=pub:publisher" }, Engine.OpenedUrls);

        PlayerPrefs.SetInt("totalcash", 1200);
        PlayerPrefs.SetInt("totalgold", 35);
        // The gameplay scene holds the game-over dialog, which fills in the saved totals when
        // shown.
        Load(1);
        BaseDialog dialog = Scenes.GameOver;
        dialog.gameObject.SetActive(true);
        Assert.Equal("1200", dialog.total_cash.text);
        Assert.Equal("35", dialog.total_gold.text);
        Assert.True(dialog.total_cash.gameObject.activeInHierarchy);
        dialog.gameObject.SetActive(false);
        // Hiding the dialog also turns its total texts off.
        Assert.False(dialog.total_cash.gameObject.activeSelf);
        Assert.False(dialog.total_gold.gameObject.activeSelf);
    }

    [Fact]
    public void NextIsLockedOnlyWhenTheChosenLevelIsAboveTheSavedOne()
    {
        LevelSelection.slider = 0;
        Menu();
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        PlayerPrefs.SetInt("LevelNo", 3);
        Click(Scenes.Panels.Play);
        Click(Scenes.Panels.Next);
        Assert.True(Scenes.GunPanel.activeSelf);
        Click(Scenes.Panels.Back);

        Click(Scenes.LevelSelect.RightButtonClicked);
        Click(Scenes.Panels.Next);
        // Level 4 is above the 3 unlocked levels, so Next opens the locked dialog and stays on the
        // level panel.
        Assert.True(Scenes.Panels.dialog_Locked.activeSelf);
        Assert.True(Scenes.LevelPanel.activeSelf);
        Assert.False(Scenes.GunPanel.activeSelf);
        Click(Scenes.Panels.OkayButtonPressed);
        Assert.False(Scenes.Panels.dialog_Locked.activeSelf);

        Click(Scenes.LevelSelect.LeftButtonClicked);
        Click(Scenes.Panels.Next);
        Assert.False(Scenes.Panels.dialog_Locked.activeSelf);
        // Back on level 3, Next opens the gun panel again.
        Assert.True(Scenes.GunPanel.activeSelf);
    }

    [Fact]
    public void LevelsToTheEndShowLockedImagesAndKeepTheSavedLevel()
    {
        Menu();
        Click(Scenes.Panels.Play);
        for (int i = 0; i < 15; i++)
            Click(Scenes.LevelSelect.RightButtonClicked);
        // Fifteen clicks from level 1 end on 15, so the right arrow stops at the last level; the
        // saved level stays 1.
        AssertLevel(15, "LevelLocked15", 1);
        Click(Scenes.LevelSelect.LeftButtonClicked);
        AssertLevel(14, "LevelLocked14", 1);
    }

    [Fact]
    public void BuyingSnipersLiftsTheLockAndSavesEachSelection()
    {
        OpenGunPanel();
        Click(Scenes.Guns.RightButtonClicked);
        Assert.False(Scenes.GunPanel.transform.Find("Next").GetComponent<Button>().interactable);

        IAPPlugin.PurchaseSucceeded("com.norbevan.gunspurchase");
        // One frame after the purchase, the panel refreshes and M107's Next becomes interactable.
        Engine.Frame();
        Assert.True(Scenes.GunPanel.transform.Find("Next").GetComponent<Button>().interactable);
        Click(Scenes.Guns.RightButtonClicked);
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedSniper"));
        Click(Scenes.Guns.LeftButtonClicked);
        // Once bought, each sniper that is shown is saved as selected: 3, then 2.
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedSniper"));
        Assert.True(Scenes.GunPanel.transform.Find("Next").GetComponent<Button>().interactable);
    }
}
