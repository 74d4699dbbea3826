/*
 * Drives a left/right gun picker UI. The "SelectedGunType" pref picks the list: 1 means Snipers, 2
 * means Rifles. OnEnable shows the first gun of that list. Left and Right step one gun at a time,
 * swapping which GameObject is active, updating the GunName sprite and writing a value to
 * "PSniper" or "SRifle". OnDisable hides every gun.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSelectedGunsType : MonoBehaviour
{
    public GameObject GunName;
    public AudioSource audio;
    public GameObject[] Snipers;
    public GameObject[] Rifles;
    public Sprite[] sprites;
    /// <summary>
    /// right is the index of the gun on show (0..3), and left always stays one below it (-1..2).
    /// OnEnable resets both, and Left and Right move them in step, so the chosen list needs at
    /// least four entries.
    /// </summary>
    private int left; 
    private int right;
   
    void OnEnable()
    {
        left = -1;
        right = 0;
            
            HideGuns();
            // For snipers, the first gun pairs with sprite 0 and PSniper value 1. Sprites 0–3
            // belong to snipers and 4–7 to rifles, so the sprites array needs eight entries.
            if (PlayerPrefs.GetInt("SelectedGunType") == 1) {
                for(int i = 0; i < Rifles.Length; i++) 
                {
                    Rifles[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < Snipers.Length; i++) 
                {
                if(i == 0) {
                    Snipers[i].gameObject.SetActive(true);
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[0];
                    PlayerPrefs.SetInt("PSniper",1);
                }
                else 
                {
                    Snipers[i].gameObject.SetActive(false);
                    }
                }
            } 
            // For rifles, the first gun pairs with sprite 4 and SRifle value 6. With any other
            // type value, nothing is shown after HideGuns.
            if (PlayerPrefs.GetInt("SelectedGunType") == 2) {
            for (int i = 0; i < Snipers.Length; i++) 
            {
                Snipers[i].gameObject.SetActive(false);
            }
            for(int i = 0; i < Rifles.Length; i++) 
            {
                if(i == 0) 
                {
                    Rifles[i].gameObject.SetActive(true);
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[4];
                    PlayerPrefs.SetInt("SRifle",6);
                }
                    else
                    {
                     Rifles[i].gameObject.SetActive(false);   
                    }
                }
            }
            // Save writes the prefs to disk so the choice persists across sessions.
            PlayerPrefs.Save();
    }
    /// <summary>
    /// Hiding on disable means no gun stays visible once the picker closes; OnEnable then starts
    /// again from the first gun.
    /// </summary>
    void OnDisable() 
    {
        HideGuns();
    }
    void Start()
    {
      

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void HideGuns() 
    {
        foreach(GameObject g in Snipers) 
        {
            g.SetActive(false);
        }
         foreach(GameObject g in Rifles) 
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Steps back one gun. At the first gun (left is -1), nothing moves, but the click sound still
    /// plays and Save still runs.
    /// </summary>
    public void Left() 
    {
        audio.Play();
        if(left >= 0) {
         right = left;
         left--; 
            if (PlayerPrefs.GetInt("SelectedGunType") == 1) 
            {
                Snipers[right].gameObject.SetActive(true);
                Snipers[right+1].gameObject.SetActive(false);
                // These branches test left, which is already one below the new index. For example,
                // going back from right=2 gives right=1 and left=0, which picks sprite 1 and
                // PSniper 2.
                if(left == 1) 
                {
                    Debug.Log("M14_EBR");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[2];
                    PlayerPrefs.SetInt("PSniper",3);
                }
                if(left == 0) 
                {
                    Debug.Log("SR25");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[1];
                    PlayerPrefs.SetInt("PSniper",2);
                }
                if(left == -1) 
                { 
                    Debug.Log("L96"); 
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[0];
                    PlayerPrefs.SetInt("PSniper",1);
                }        
            }
            // The rifle mapping by new index is: 2 gives sprite 6 and SRifle 9, 1 gives sprite 5
            // and 7, and 0 gives sprite 4 and 6.
            if(PlayerPrefs.GetInt("SelectedGunType") == 2) 
            {
                Rifles[right].gameObject.SetActive(true);
                Rifles[right+1].gameObject.SetActive(false);
                 if(left == 1) 
                {
                    Debug.Log("AS-50");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[6];
                    PlayerPrefs.SetInt("SRifle",9);
                }
                if(left == 0) 
                {
                    Debug.Log("MSR");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[5];
                    PlayerPrefs.SetInt("SRifle",7);
                }
                if(left == -1) 
                { 
                    Debug.Log("AR160"); 
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[4];
                    PlayerPrefs.SetInt("SRifle",6);
                }  
            }
            
        }
        PlayerPrefs.Save(); 
    }

    /// <summary>
    /// Steps forward one gun, up to index 3. Beyond that, only the sound and Save run.
    /// </summary>
    public void Right() 
    {
        audio.Play();
        if(right < 3) { 
         left = right;
            if(right == 0) {
            GunName.gameObject.GetComponent<Image>().sprite = sprites[4];
        } 
         right++; 
            // right is incremented before this point, so left holds the previous index to hide.
            if (PlayerPrefs.GetInt("SelectedGunType") == 1) 
            {
                Snipers[left].gameObject.SetActive(false);
                Snipers[right].gameObject.SetActive(true);
                // The sniper mapping by new index is: 1 gives sprite 1 and PSniper 2, 2 gives
                // sprite 2 and 3, and 3 gives sprite 3 and 5.
                if(right == 1) 
                {
                    Debug.Log("SR25");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[1];
                    PlayerPrefs.SetInt("PSniper",2);
                }
                if(right == 2) 
                {
                    Debug.Log("M14_EBR");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[2];
                    PlayerPrefs.SetInt("PSniper",3);
                }
                if(right == 3) 
                {
                    Debug.Log("M200");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[3];
                    PlayerPrefs.SetInt("PSniper",5);
                }
            }
            if(PlayerPrefs.GetInt("SelectedGunType") == 2) 
            { 
                Rifles[left].gameObject.SetActive(false);
                Rifles[right].gameObject.SetActive(true);
                  // The rifle mapping by new index is: 1 gives sprite 5 and SRifle 7, 2 gives
                  // sprite 6 and 9, and 3 gives sprite 7 and 8.
                  if(right == 1) 
                {
                    Debug.Log("MSR");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[5];
                    PlayerPrefs.SetInt("SRifle",7);
                }
                 if(right == 2) 
                {
                    Debug.Log("AS_50");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[6];
                    PlayerPrefs.SetInt("SRifle",9);
                }
                 if(right == 3) 
                {
                    Debug.Log("MK_17");
                    GunName.gameObject.GetComponent<Image>().sprite = sprites[7];
                    PlayerPrefs.SetInt("SRifle",8);
                }
            }
            
        }
        PlayerPrefs.Save();

    }
}
