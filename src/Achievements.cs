/*
 * Tracks kill, headshot, reload, weapon-unlock and play-time milestones, keeping per-mission
 * counters in static fields and lifetime totals in PlayerPrefs. Each counting method bumps its
 * counter and, when a threshold is reached, logs the achievement and writes a reward amount into
 * GameConstants.GOLD_BAR_REWARD_COUNT, overwriting whatever was there. Reset clears only the
 * per-mission fields, so PlayerPrefs totals carry across missions.
 */
using UnityEngine;

public class Achievements
{
    /// <summary>
    /// Starts true from the static constructor and Reset; only ResetHeadshotCount sets it false.
    /// </summary>
    public static bool isLevelCompletedWithHeadshots;

    private static int headshotcount;

    private static int normalkills;

    private static int totalKills_KillZone;

    private static int totalKill_SupportLevel;

    private static Achievements instance_;

    static Achievements()
    {
        isLevelCompletedWithHeadshots = true;
    }

    public Achievements()
    {
    }

    public static Achievements Instance()
    {
        if (instance_ == null)
        {
            instance_ = new Achievements();
            // A stored streak below 3 is cleared to 0 on the first Instance call, while 3 or more
            // is kept.
            if (PlayerPrefs.GetInt("3_support_mission_in_a_row", 0) < 3)
            {
                PlayerPrefs.SetInt("3_support_mission_in_a_row", 0);
            }
        }
        return instance_;
    }

    public static void SetNormalKills()
    {
        normalkills++;
        // In KILL_ZONE only the first kill of the mission (normalkills reaching 1) gives reward 1;
        // in SUPPORT_ZONE the lifetime support-kill total is counted instead.
        if (GameConstants.SELECTED_MISSION_TYPE != GameConstants.MISSION_TYPE.KILL_ZONE)
        {
            if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
            {
                PlayerPrefs.SetInt("total_support_kills", PlayerPrefs.GetInt("total_support_kills", 0) + 1);
                // Equality means this fires once, on exactly the 25th support kill; later kills
                // pass it by.
                if (PlayerPrefs.GetInt("total_support_kills") == 25)
                {
                    Debug.Log("*** Achievement ***  get_25_kills_in_support_mission Unlocked");
                    GameConstants.GOLD_BAR_REWARD_COUNT = 4;
                }
            }
        }
        else if (normalkills == 1)
        {
            Debug.Log("*** Achievement ***  kill_first_soldier Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 1;
        }
        // The lifetime total and the sniper count below apply in every mission type.
        PlayerPrefs.SetInt("total_kills", PlayerPrefs.GetInt("total_kills", 0) + 1);
        if (PlayerPrefs.GetInt("total_kills") == 5000)
        {
            Debug.Log("*** Achievement ***  get_5000_kills   Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 15;
        }
        // Needs a GameObject tagged Player with an FPSPlayer component; without one, this line
        // throws a NullReferenceException.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().WeaponBehaviorComponent.weaponType == WeaponBehavior.WeaponTypeEnum.RifleSniper)
        {
            PlayerPrefs.SetInt("sniper_kill", PlayerPrefs.GetInt("sniper_kill", 0) + 1);
            if (PlayerPrefs.GetInt("sniper_kill", 0) == 100)
            {
                Debug.Log("*** Achievement ***  Get 100 Kills with a sniper -Unlocked");
                GameConstants.GOLD_BAR_REWARD_COUNT = 5;
            }
        }
    }

    public static void Reset()
    {
        isLevelCompletedWithHeadshots = true;
        normalkills = 0;
        headshotcount = 0;
    }

    public static void ResetHeadshotCount()
    {
        headshotcount = 0;
        isLevelCompletedWithHeadshots = false;
    }

    public static void UnlockWeapon(int weaponIndex, WeaponBehavior.WeaponTypeEnum category)
    {
        if (category == WeaponBehavior.WeaponTypeEnum.AssaultRifle || category == WeaponBehavior.WeaponTypeEnum.RifleSniper)
        {
            // Counts rifle unlocks up to 2, then stores 4: the first unlock gives 1, the second
            // gives 2 and then 4 with reward 5. At 4, each later rifle unlock skips the increment
            // but enters the second branch again.
            if (PlayerPrefs.GetInt("riflecount", 0) < 2)
            {
                PlayerPrefs.SetInt("riflecount", PlayerPrefs.GetInt("riflecount") + 1);
                PlayerPrefs.Save();
            }
            if (PlayerPrefs.GetInt("riflecount", 0) >= 2)
            {
                PlayerPrefs.SetInt("riflecount", 4);
                PlayerPrefs.Save();
                GameConstants.GOLD_BAR_REWARD_COUNT = 5;
                Debug.Log("*** Achievement *** Unlocked 2 Assault Rifles");
            }
        }
        // Depends only on the index, not the category, and overwrites a reward of 5 set above with
        // 2.
        if (weaponIndex == 4)
        {
            GameConstants.GOLD_BAR_REWARD_COUNT = 2;
            Debug.Log("*** Achievement *** unlock_sniper_M107 - Unlocked");
        }
    }

    public static void WeaponReloadCount()
    {
        PlayerPrefs.SetInt("reload_count", PlayerPrefs.GetInt("reload_count", 0) + 1);
        if (PlayerPrefs.GetInt("reload_count") == 500)
        {
            Debug.Log("*** Achievement ***\treload_500_times     -Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 5;
        }
    }

    public static void SetHeadshots()
    {
        headshotcount++;
        // Uses >=, so every headshot from the 5th on sets reward 2; from the 25th on the larger
        // milestone is logged instead.
        if (headshotcount >= 25)
        {
            Debug.Log("*** Achievement ***  get_25_headshots_support_mission --- Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 2;
        }
        else if (headshotcount >= 5)
        {
            Debug.Log("*** Achievement ***  get_5_headshots_in_a_mission --- Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 2;
        }
        PlayerPrefs.SetInt("total_headshots", PlayerPrefs.GetInt("total_headshots", 0) + 1);
        if (PlayerPrefs.GetInt("total_headshots") == 100)
        {
            Debug.Log("*** Achievement ***  get_100_headshots   Unlocked");
            GameConstants.GOLD_BAR_REWARD_COUNT = 10;
        }
    }

    public static void SetTime(float time)
    {
        // Sets the flag once, the first time a value of at least 60 arrives; no reward is assigned
        // here.
        if (PlayerPrefs.GetInt("achievement_time_1", 0) == 0 && time >= 60f)
        {
            PlayerPrefs.SetInt("achievement_time_1", 1);
            PlayerPrefs.Save();
        }
    }
}
