/// <summary>
/// Game state shared by the menu and the level scene. GameLevelManager resets the per-level values
/// when a level scene starts.
/// </summary>
public static class GameConstants
{
    public enum MISSION_STATUS_ENUM
    {
        NONE,
        Running,
        Successfull,
        Failed,
    }

    /// <summary>
    /// KILLZONE and KILL_ZONE are two spellings of the same mission type.
    /// </summary>
    public enum MISSION_TYPE
    {
        KILLZONE = 0,
        KILL_ZONE = 0,
        SUPPORT_ZONE = 1,
    }

    public const int TOTAL_KILLZONE_MISSIONS = 15;

    public static MISSION_TYPE SELECTED_MISSION_TYPE = MISSION_TYPE.KILLZONE;
    public static MISSION_STATUS_ENUM MISSION_STATUS = MISSION_STATUS_ENUM.NONE;

    /// <summary>
    /// 1-based level number; 0 until a level is chosen.
    /// </summary>
    public static int LEVEL_NO;

    /// <summary>
    /// Objective of the level being played, set by GameLevelManager.
    /// </summary>
    public static string currentObjectiveText;

    public static bool isGameOver;
    public static bool isGamePaused;
    public static bool isGameStarted;
    public static bool isAlerted;
    public static bool wasHeadShot;

    public static int TOTAL_HEADSHOTS;

    /// <summary>
    /// Gold bars earned by the mission being played, added to the saved "totalgold" at its end.
    /// </summary>
    public static int GOLD_BAR_REWARD_COUNT;

    public static bool IS_TUTORIAL_ENABLED = false;
    public static int TUTORIAL_TAG;

    /// <summary>
    /// WeaponIndex of the primary and secondary weapons.
    /// </summary>
    public static int PW;
    public static int SW;
    public static bool isPrimarySecondaryWeaponMechanismEnabled;
}
