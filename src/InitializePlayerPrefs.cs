using UnityEngine;

public class InitializePlayerPrefs : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	    // A missing key reads as 0, so these defaults are written only on the first launch.
	    if(PlayerPrefs.GetInt("FirstTimePlayed")==0)
        {
            PlayerPrefs.SetInt("FirstTimePlayed", 1); // Once set, never make it ZERO
            PlayerPrefs.SetInt("LevelNo", 1); // FOr now
            PlayerPrefs.SetInt("UnlockedLevels", 1);
            PlayerPrefs.SetInt("CashReward",0);
            // -1 marks snipers as not purchased, and 1 marks them as bought.
            PlayerPrefs.SetInt("SnipersPurchased",-1);
            PlayerPrefs.SetInt("SelectedSniper",1);
			PlayerPrefs.SetInt("LastLevelPlayed",-1);
			PlayerPrefs.SetInt("LoadLevel",-1);
            PlayerPrefs.SetInt("GamePlayCount",0);
			PlayerPrefs.SetInt("Rated",-1);

            PlayerPrefs.Save();
        }
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
