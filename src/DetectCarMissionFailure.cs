/*
 * Ends the mission as a failure when CarTargetIsOutOfRange is called during one of the listed
 * levels. It freezes time, flags an open dialog, stops the traffic sound, plays the fail sound and
 * shows the game-over dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetectCarMissionFailure : MonoBehaviour
{



    public AudioSource levelFail;
    public AudioSource traffic;
    public GameObject dialog_GameOver;
    public Button pause_Button;


    public void CarTargetIsOutOfRange()
    {
        if(PlayerPrefs.GetInt("LevelNo") == 2 || PlayerPrefs.GetInt("LevelNo") == 6 || PlayerPrefs.GetInt("LevelNo") == 7 || PlayerPrefs.GetInt("LevelNo") == 8 || PlayerPrefs.GetInt("LevelNo") == 9)
        {
            // A time scale of 0 halts time-scaled updates while the dialog is shown.
            Time.timeScale = 0;
            MyGameLevelManager.AnyDialogOpened = true;
            levelFail.Play();
            traffic.Stop();
            dialog_GameOver.SetActive(true);
            pause_Button.GetComponent<Button>().interactable = false;
        }
       

    }
}
