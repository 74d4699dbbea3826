/*
 * Shows and browses levels on a selection screen. Start loads the stored level and unlock count,
 * then shows that level's number, mission text and image. The arrow buttons step the number in the
 * text field, which serves as the current position. Only unlocked levels are saved to LevelNo and
 * GameConstants.LEVEL_NO; locked ones show an alternate image and leave the saved level unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelSelection : MonoBehaviour
{
	public AudioSource audio;
	public Text levelNoText;
	public Text missionText;
    public Image levelView;
    public Sprite[] images;
    int currentLevel;
    int unlockedLevels;

    public static int slider;

    // Use this for initialization
    void Start()
    {
        // Both branches load the same values; the else branch also resets LoadLevel to -1 and
        // saves it.
        if(PlayerPrefs.GetInt("LoadLevel") == -1)
        {
        currentLevel = PlayerPrefs.GetInt("LevelNo");
        unlockedLevels = PlayerPrefs.GetInt("UnlockedLevels");
        GameConstants.LEVEL_NO = currentLevel;
        levelNoText.GetComponent<Text>().text = currentLevel.ToString();
        missionText.GetComponent<Text>().text = RegionSelectionScript.missionObjectives[currentLevel-1];
        levelView.GetComponent<Image>().sprite = images[currentLevel - 1];
            
        }
        else
        {
            PlayerPrefs.SetInt("LoadLevel",-1);
            PlayerPrefs.Save();
            
        currentLevel = PlayerPrefs.GetInt("LevelNo");
        unlockedLevels = PlayerPrefs.GetInt("UnlockedLevels");
        GameConstants.LEVEL_NO = currentLevel;
        levelNoText.GetComponent<Text>().text = currentLevel.ToString();
        missionText.GetComponent<Text>().text = RegionSelectionScript.missionObjectives[currentLevel-1];
        levelView.GetComponent<Image>().sprite = images[currentLevel - 1];
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LeftButtonClicked()
    {
		audio.Play ();
        // The displayed text holds the position, so it must always contain an integer.
        int current = int.Parse(levelNoText.GetComponent<Text>().text);
        if (current > 1)
        {
            --current;
            // The slider is static and shared, and only arrow presses update it, not Start.
            slider = current;
            levelNoText.GetComponent<Text>().text = current.ToString();
            missionText.GetComponent<Text>().text = RegionSelectionScript.missionObjectives[current-1];

            if (current <= unlockedLevels)
            {
                levelView.GetComponent<Image>().sprite = images[current - 1];
                PlayerPrefs.SetInt("LevelNo", current);
                GameConstants.LEVEL_NO = current;

            }
            else
            {
                // Locked images sit after the first TOTAL_KILLZONE_MISSIONS sprites. For example,
                // with 10 missions, locked level 4 uses images[13].
                levelView.GetComponent<Image>().sprite = images[GameConstants.TOTAL_KILLZONE_MISSIONS + (current - 1)];
            }
        }
    }

    public void RightButtonClicked()
    {
		audio.Play ();
        int current = int.Parse(levelNoText.GetComponent<Text>().text);
        // The upper bound is the mission count, so images needs twice that many sprites to cover
        // the locked case.
        if (current < GameConstants.TOTAL_KILLZONE_MISSIONS)
        {
            ++current;
            slider = current;
            levelNoText.GetComponent<Text>().text = current.ToString();
            missionText.GetComponent<Text>().text = RegionSelectionScript.missionObjectives[current-1];
            if (current <= unlockedLevels)
            {
                levelView.GetComponent<Image>().sprite = images[current - 1];
                PlayerPrefs.SetInt("LevelNo", current);
                GameConstants.LEVEL_NO = current;

            }
            else
            {
                levelView.GetComponent<Image>().sprite = images[GameConstants.TOTAL_KILLZONE_MISSIONS + (current - 1)];
            }

        }
    }


}
