/*
 * Drives the main menu as a row of panels; loadedPanel indexes the one that is shown, and Play,
 * Next and Back step along it. When the saved LoadLevel is not -1, Start skips to the second panel
 * and disables its Back button. The gameplay manager stores -1 there when returning to the main
 * menu and a level number after a completed level. Escape opens an exit dialog and silences every
 * panel's AudioSource until No is pressed. Unless ads are removed, ads are set up on wake and
 * interstitials are shown when leaving the first panel and on exit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PanelsManager : MonoBehaviour //Manages Panels(Scenes) Back and Next buttons
{
    public GameObject loadingScreen;
    public AudioSource audio;
    public GameObject dialog_Exit;
    public GameObject dialog_Locked;
    public GameObject[] panels;
    public GameObject removeAd;

    int loadedPanel = 0;

    void Awake()
    {
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
            MoPubAds.loadAd(MoPubAds._interstitialOnStartId);
            MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
            MoPubAds.showBanner();
        }
    }

    void Start()
    {
        loadedPanel = 0;

        GoogleAnalyticsV4.getInstance().LogScreen("MainMenu");

        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            // The RemoveAds button is looked up on panel 0 only.
            panels[loadedPanel].transform.FindChild("RemoveAds").gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("LoadLevel") != -1)
        {
            loadedPanel = 0;
            panels[loadedPanel].gameObject.SetActive(false);
            loadedPanel++;

            panels[loadedPanel].gameObject.SetActive(true);
            // Back is disabled on the panel reached this way, because panel 0 was skipped.
            panels[loadedPanel].gameObject.transform.FindChild("Back").gameObject.GetComponent<Button>().interactable = false;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MobileBackButtonPressed();
        }
    }

    void MobileBackButtonPressed()
    {
        audio.Play();

        // Every panel needs an AudioSource here; NoButtonPressed turns them all back on.
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].GetComponent<AudioSource>().enabled = false;
        }
        dialog_Exit.SetActive(true);
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            Debug.Log("Exit Wala Ad");
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
    }

    public void YesButtonPressed()
    {
        audio.Play();
        // Resetting LoadLevel makes the next launch start on the first panel.
        PlayerPrefs.SetInt("LoadLevel", -1);
        PlayerPrefs.Save();
        Application.Quit();
    }

    public void NoButtonPressed()
    {
        audio.Play();
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].GetComponent<AudioSource>().enabled = true;
        }
        dialog_Exit.SetActive(false);
    }

    public void OkayButtonPressed()
    {
        audio.Play();
        dialog_Locked.SetActive(false);
    }

    private void LoadNextPanel()
    {
        // The interstitial appears only when leaving panel 0.
        if (loadedPanel == 0 && PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            Debug.Log("Level Selection Wala Ad");
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
        panels[loadedPanel].gameObject.SetActive(false);

        // On the last panel, the current panel is hidden and the index stays put.
        if (loadedPanel + 1 < panels.Length)
        {
            loadedPanel++;
            panels[loadedPanel].gameObject.SetActive(true);
        }
    }

    public void Play()
    {
        audio.Play();
        LoadNextPanel();
    }

    public void MoreApps()
    {
        audio.Play();
        AGameUtils.moreAppsLink();
        Debug.Log("More Apps Pressed");
    }

    public void Back()
    {
        audio.Play();
        panels[loadedPanel].gameObject.SetActive(false);
        loadedPanel--;
        panels[loadedPanel].gameObject.SetActive(true);
    }

    public void Next()
    {
        audio.Play();
        // A selection from LevelSelection.slider above the saved LevelNo opens the locked dialog
        // instead of advancing.
        if (LevelSelection.slider > PlayerPrefs.GetInt("LevelNo"))
        {
            dialog_Locked.SetActive(true);
        }
        else
        {
            if (loadedPanel + 1 < panels.Length)
            {
                LoadNextPanel();
            }
            else
            {
                // From the last panel, Next shows the loading screen and loads scene 1 instead of
                // another panel.
                loadingScreen.gameObject.SetActive(true);
                SceneManager.LoadScene(1);
            }
        }
    }
}
