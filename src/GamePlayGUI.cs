using UnityEngine;

/// <summary>
/// The player's HUD beside GamePlay: the mission clock, the on-screen controls, the headshot
/// popup and cash, and the game over dialog with the mission's earnings.
/// </summary>
public class GamePlayGUI : MonoBehaviour
{
    /// <summary>
    /// GamePlay writes the clock here as "minutes:seconds" left.
    /// </summary>
    public TextMesh GamePlayTimeText;
    public DialogButton pauseButton;
    public DialogButton MoveRightButton;
    public DialogButton MoveLeftButton;
    public GameObject Controllers;
    public Transform HealthBar;
    public TextMesh text_headshot;
    public AudioSource buttonSoundObject;
    public GameOverDialog gameoverDialog;

    /// <summary>
    /// Cash earned by headshots in this mission.
    /// </summary>
    public int headshotCashValue;

    void Awake()
    {
        if (Controllers == null)
        {
            Controllers = GameObject.Find("Controllers");
        }
    }

    /// <summary>
    /// The game over dialog's buttons go to the level manager: home opens the menu, restart reloads
    /// the level and next loads the next one.
    /// </summary>
    void Start()
    {
        MyGameLevelManager levelManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<MyGameLevelManager>();
        gameoverDialog.HomeButton.TouchDown_Click_Event += sender => levelManager.MainMenuButtonClicked(gameoverDialog.name);
        gameoverDialog.RestartButton.TouchDown_Click_Event += sender => levelManager.RestartButtonClicked(gameoverDialog.name);
        gameoverDialog.NextButton.TouchDown_Click_Event += sender => levelManager.NextButtonClicked();
    }

    /// <summary>
    /// Shows or hides the on-screen controls. GamePlay runs the clock only while the pause button
    /// shows.
    /// </summary>
    public void SetControlsActive(bool isActive)
    {
        if (Controllers)
        {
            Controllers.SetActive(isActive);
        }
        DialogButton[] buttons = { pauseButton, MoveRightButton, MoveLeftButton };
        foreach (DialogButton button in buttons)
        {
            if (button)
            {
                button.gameObject.SetActive(isActive);
            }
        }
    }

    public void CalculateScoreOnMissionComplete()
    {
        int objectiveCash = 0;
        if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
        {
            objectiveCash = (int)RegionSelectionScript.Support_missionSuccessPrice;
        }
        SetScore(objectiveCash);
    }

    public void CalculateScoreOnMissionFailed()
    {
        int objectiveCash = 0;
        if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
        {
            objectiveCash = (int)RegionSelectionScript.Support_missionFailurePrice;
        }
        SetScore(objectiveCash);
    }

    /// <summary>
    /// Fills the dialog's cash texts and adds the mission's cash and gold bars to the saved totals
    /// that the dialogs show.
    /// </summary>
    void SetScore(int objectiveCash)
    {
        int otherBonusCash = 0;
        int total = objectiveCash + headshotCashValue + otherBonusCash;
        if (gameoverDialog)
        {
            gameoverDialog.objectiveCashText.text = objectiveCash.ToString();
            gameoverDialog.headshotCashText.text = headshotCashValue.ToString();
            gameoverDialog.otherBonusCashText.text = otherBonusCash.ToString();
            gameoverDialog.objectiveTotalMissionCashText.text = total.ToString();
        }
        PlayerPrefs.SetInt("totalcash", PlayerPrefs.GetInt("totalcash", 0) + total);
        PlayerPrefs.SetInt("totalgold", PlayerPrefs.GetInt("totalgold", 0) + GameConstants.GOLD_BAR_REWARD_COUNT);
        PlayerPrefs.Save();
    }

    public void MissionComplete()
    {
        gameoverDialog.ShowLevelSuccess();
    }

    /// <summary>
    /// The dialog shows the time-up banner (state 1) when the clock reads no time left.
    /// </summary>
    public void MissionFailed()
    {
        gameoverDialog.ShowLevelFailed(IsTimeUp() ? 1 : 0);
    }

    bool IsTimeUp()
    {
        if (GamePlayTimeText == null || string.IsNullOrEmpty(GamePlayTimeText.text))
        {
            return false;
        }
        string[] parts = GamePlayTimeText.text.Split(':');
        int minutes, seconds;
        return parts.Length == 2 && int.TryParse(parts[0], out minutes) && int.TryParse(parts[1], out seconds) && minutes + seconds <= 0;
    }
}
