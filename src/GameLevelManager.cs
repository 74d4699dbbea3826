using UnityEngine;

/// <summary>
/// Sits on the object "Game" (tag GameManager). Its children are the levels Level1..Level15 and
/// each level's children are its Area objects in order. Areas stay inactive until opened, one
/// at a time.
/// </summary>
public class GameLevelManager : MonoBehaviour
{
    public GameMessageHandler gameMessageHandler;

    int currentAreaIndex = -1;
    int areaOpenedFrame = -1;

    void Awake()
    {
        if (GameConstants.LEVEL_NO < 1)
        {
            GameConstants.LEVEL_NO = PlayerPrefs.GetInt("LevelNo", 1);
        }
        GameConstants.LEVEL_NO = Mathf.Clamp(GameConstants.LEVEL_NO, 1, GameConstants.TOTAL_KILLZONE_MISSIONS);
        GameConstants.currentObjectiveText = RegionSelectionScript.missionObjectives[GameConstants.LEVEL_NO - 1];

        GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.NONE;
        GameConstants.isGameOver = false;
        GameConstants.isGamePaused = false;
        GameConstants.isGameStarted = false;
        GameConstants.isAlerted = false;
        GameConstants.wasHeadShot = false;
        GameConstants.GOLD_BAR_REWARD_COUNT = 0;
        Time.timeScale = 1.0f;

        FindMessageHandler();
    }

    /// <summary>
    /// The player may still be inactive in Awake, so the handler is looked up again when needed.
    /// </summary>
    void FindMessageHandler()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (gameMessageHandler == null && player != null)
        {
            gameMessageHandler = player.GetComponent<GameMessageHandler>();
        }
    }

    Area GetArea(int index)
    {
        if (GameConstants.LEVEL_NO > transform.childCount)
        {
            return null;
        }
        Transform level = transform.GetChild(GameConstants.LEVEL_NO - 1);
        if (index < 0 || index >= level.childCount)
        {
            return null;
        }
        return level.GetChild(index).GetComponent<Area>();
    }

    /// <summary>
    /// Starts the mission and opens the level's first area. Later calls change nothing.
    /// </summary>
    public void EnableAreas()
    {
        FindMessageHandler();
        if (currentAreaIndex >= 0)
        {
            return;
        }
        GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.Running;
        OpenArea(0, false);
    }

    /// <summary>
    /// Stops the current area and, while the mission runs, opens the next one if the level has
    /// one. When asked, the next area opens on alert; otherwise it keeps its own setting.
    /// </summary>
    public void EnableNextArea(bool alert)
    {
        StopCurrentArea();
        if (GameConstants.MISSION_STATUS == GameConstants.MISSION_STATUS_ENUM.Running)
        {
            OpenArea(currentAreaIndex + 1, alert);
        }
    }

    void OpenArea(int index, bool alert)
    {
        Area area = GetArea(index);
        if (area == null)
        {
            return;
        }
        currentAreaIndex = index;
        areaOpenedFrame = Time.frameCount;
        if (alert)
        {
            area.areaIsOnAlert = true;
        }
        area.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops the level's areas once the mission is over. While it runs (a later message group
    /// closed), the area EnableNextArea opened goes on spawning and counting its dead.
    /// </summary>
    public void StopAreas()
    {
        if (GameConstants.MISSION_STATUS != GameConstants.MISSION_STATUS_ENUM.Running)
        {
            StopCurrentArea();
        }
    }

    /// <summary>
    /// Stops the current area. One opened this frame has not started yet, so it is closed again.
    /// </summary>
    void StopCurrentArea()
    {
        Area area = GetArea(currentAreaIndex);
        if (area == null || !area.gameObject.activeInHierarchy || area.isStopped())
        {
            return;
        }
        if (Time.frameCount == areaOpenedFrame)
        {
            area.gameObject.SetActive(false);
        }
        else
        {
            area.Stop();
        }
    }

    public void EnemyEscapeCallback()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<GamePlay>().PlayerEscapeCallback();
    }

    /// <summary>
    /// The camera the player looks through: the Camera under the object tagged FPSCamera, else
    /// Camera.main.
    /// </summary>
    public Camera GetFPSCamera()
    {
        GameObject fpsCamera = GameObject.FindGameObjectWithTag("FPSCamera");
        if (fpsCamera != null && fpsCamera.GetComponentInChildren<Camera>() != null)
        {
            return fpsCamera.GetComponentInChildren<Camera>();
        }
        return Camera.main;
    }
}
