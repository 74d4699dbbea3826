/*
 * Reacts to successful purchases reported through IAPPlugin's event, which is subscribed in Start.
 * Each known SKU string sets a persistent PlayerPrefs flag, saves it and hides the buttons that
 * offered it. The ad-removal purchase also destroys the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPHandler : MonoBehaviour
{

    public Button[] _removeAds;
    public Button _unlockGuns;

    // Use this for initialization
    void Start()
    {
        IAPPlugin.onPurchaseSuccessfullEvent += Onsuccess;
    }

    /// <summary>
    ///  Called if Purchase is Successful
    /// </summary>
    /// <param name="SkuID">SkuID of purchased Item</param>
    public void Onsuccess(string SkuID)
    {
        Debug.Log("OnSuccess called form IAPHandler");
        // An unknown SKU matches neither check and changes nothing.
        if (SkuID == "com.norbevan.removeads")
        {
            Debug.Log("Ads Removed");
            PlayerPrefs.SetInt(MoPubAds._RemoveAdPrefs, 1);
            PlayerPrefs.Save();
            MoPubAds.destroyBanner();
            for(int i = 0; i < _removeAds.Length; i++)
            {
                _removeAds[i].gameObject.SetActive(false); // hide button
            }
        }

        if (SkuID == "com.norbevan.gunspurchase")
        {
            Debug.Log("Snipers Purchased");

            // GunSelection reads this flag to unlock every sniper.
            PlayerPrefs.SetInt("SnipersPurchased", 1);
            PlayerPrefs.Save();
            _unlockGuns.gameObject.SetActive(false); // hide button

        }
    }
}
