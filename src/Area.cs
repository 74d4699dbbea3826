/*
 * Runs one combat area: it sorts its spot transforms, takes over the active soldiers placed under
 * Enemies, and spawns more from prefab_soldier on a cloned Timer while fewer than
 * MaxSoldierPerArea are tracked. totalSoldiers is the shared list. Update spawns into it and
 * removes soldiers that report isDestroyed or isDestroyEmmediately. Each removal counts against
 * totalEnemyKillLimit, and the GameLevelManager is asked to enable the next area once that limit
 * runs out. Stop and Alert act on the soldiers still in the list, and Awake needs a "Game" object
 * with GameLevelManager and a Player-tagged GamePlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Area : MonoBehaviour
{
    /// <summary>
    /// With LimitToTotalKillTarget, Start copies totalEnemyKillLimit into enemyCreationCount, which
    /// caps how many soldiers Update may spawn; InfiniteEnemies spawns without that cap.
    /// </summary>
    public enum EnemyLimit
    {
        LimitToTotalKillTarget = 0,
        InfiniteEnemies = 1,
    }

    public enum NavigationSytem
    {
        NavigationMesh,
        Tweening,
    }

    public int areaIndex;

    public EnemyLimit enemyLimitType = EnemyLimit.InfiniteEnemies;
    public int totalEnemyKillLimit = 0;
    int enemyCreationCount = 0;

    // Will the Escape Mark Fail The Mission?
    public bool isEscapeGameOverEnabled = true;

    // Parent System
    public Transform Spots;
    public Transform Enemies;

    // Spots
    public Transform[] enemyCreationSpots;
    public Transform[] enemyWalkingSpots;
    public Transform[] enemyFiringSpots;
    public Transform[] enemyHidingSpots;
    public Transform[] enemyRunoutSpots;

    /// <summary>
    /// Internal Varibles
    /// </summary>
    Timer enemySoldierCreationTimer;

	public Transform prefab_soldier;

    /// <summary>
    /// Spawning holds while totalSoldiers has this many entries, soldiers taken over from the scene
    /// included.
    /// </summary>
    public int MaxSoldierPerArea = 2;
    public int MaxSoldiersFiringAtOnce;
    public int MaxSoldiersFiringCount;

    // Time delays.
    public float EnemySoldierCreationStartTimeDelay;
    public float MinEnemyCreationTimeDelay;
    public float MaxEnemyCreationTimeDelay;

    public int firingSoldiersCount;

    public bool canEnemyHide = true;
    public bool areaIsOnAlert = false;

    public NavigationSytem selectedNavigationSystem = NavigationSytem.NavigationMesh;

    public bool detachEnemyFromParent = true;
    public Transform ParentObject;

    public EnemySoldier.EnemyState enemyDefaultState;

    ArrayList totalSoldiers;
    public GameLevelManager gameManager;
    GamePlay GamePlayComponent;
    public bool stopped = false;

    // Enviroment Objects
    public GameObject[] EnvironmentObjects;

    void Awake()
    {
        gameManager = GameObject.Find("Game").GetComponent<GameLevelManager>();
        GamePlayComponent = GameObject.FindGameObjectWithTag("Player").GetComponent<GamePlay>();
    }

    void Start()
    {
        if (enemyLimitType == EnemyLimit.LimitToTotalKillTarget)
        {
            enemyCreationCount = totalEnemyKillLimit;
        }

        InitializeArea();
    }

    void InitializeArea()
    {
        //Creating Spot Arrays
        FillSpots(ref enemyCreationSpots, Spots.GetChild(0));
        FillSpots(ref enemyWalkingSpots, Spots.GetChild(1));
        FillSpots(ref enemyFiringSpots, Spots.GetChild(2));
        FillSpots(ref enemyHidingSpots, Spots.GetChild(3));
        FillSpots(ref enemyRunoutSpots, Spots.GetChild(4));

        if (EnvironmentObjects != null)
        {
            for (int i = 0; i < EnvironmentObjects.Length; i++)
            {
                EnvironmentObjects[i].SetActive(true);
            }
        }

        totalSoldiers = new ArrayList();

        // Initialize Timer component for enemy creation.
        enemySoldierCreationTimer = CreateTimer(EnemySoldierCreationStartTimeDelay);
        enemySoldierCreationTimer.StartTimer();
        enemySoldierCreationTimer.transform.name = "enemySoldierCreationTimer (Clone)";

        for (int i = 0; i < Enemies.childCount; i++)
        {
            // Inactive children are left out, so they are never tracked, walked or alerted here.
            if (Enemies.GetChild(i).gameObject.activeSelf)
            {
                totalSoldiers.Add(Enemies.GetChild(i).gameObject);
                EnemySoldier enemySoldier = Enemies.GetChild(i).GetComponent<EnemySoldier>();
                enemySoldier.SetArea(this);

                if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
                {
                    enemySoldier.SetHealth(RegionSelectionScript.Support_enemyHealth);
                }
            }
        }

        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject activeSoldier = (GameObject)totalSoldiers[i];
            if (detachEnemyFromParent)
            {
                // Detached soldiers stop moving with the Enemies transform, and the list keeps
                // hold of them instead.
                activeSoldier.transform.parent = null;
            }
            else
                if (activeSoldier.transform.parent != Enemies)
                {
                    activeSoldier.transform.parent = Enemies;
                }

            // Alerted soldiers, or all of them when areaIsOnAlert, get Alert before their idle
            // behaviour starts; scene soldiers use their own enemyState rather than
            // enemyDefaultState.
            if (activeSoldier.GetComponent<EnemySoldier>().isAlerted || areaIsOnAlert)
            {
                activeSoldier.GetComponent<EnemySoldier>().Alert();
            }

            switch (activeSoldier.GetComponent<EnemySoldier>().enemyState)
            {
                case EnemySoldier.EnemyState.WalkIdle:
                    activeSoldier.GetComponent<EnemySoldier>().Walk();
                    break;
                case EnemySoldier.EnemyState.StandIdle:
                    activeSoldier.GetComponent<EnemySoldier>().Idle();
                    break;
                default:
                    break;
            }
        }

        // Runs after the detach loop, so it reaches only the children still under Enemies, which
        // are those skipped above as inactive.
        for (int i = 0; i < Enemies.childCount; i++)
        {
            if (detachEnemyFromParent)
            {
                Enemies.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public bool isStopped()
    {
        return stopped;
    }

    public GameLevelManager GetGameManager()
    {
        return gameManager;
    }

    public void HideEnemies()
    {
        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject soldier = (GameObject)totalSoldiers[i];
            soldier.SetActive(false);
        }
    }

    public void ShowEnemies()
    {
        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject soldier = (GameObject)totalSoldiers[i];
            soldier.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the array with a new one sized to the parent's child count, so a parent without
    /// children gives an empty array.
    /// </summary>
    void FillSpots(ref Transform[] pathsArray, Transform targetParent)
    {
        int count = targetParent.childCount;
        pathsArray = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            pathsArray[i] = targetParent.GetChild(i);
        }
    }

    /// <summary>
    /// Looks up GameLevelManager on the root transform rather than using gameManager.
    /// </summary>
    public void EnemyEscapeCallback()
    {
        if (isEscapeGameOverEnabled)
        {
            transform.root.GetComponent<GameLevelManager>().EnemyEscapeCallback();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing spawns or is removed until the game has started, nor while it is paused, over or
        // the mission has succeeded.
        if (GameConstants.isGameOver || GameConstants.isGamePaused || GameConstants.MISSION_STATUS == GameConstants.MISSION_STATUS_ENUM.Successfull || !GameConstants.isGameStarted)
        {
            return;
        }

        // Spawning is tried only on frames where the timer's Toggle returns true.
        if (enemySoldierCreationTimer.Toggle())
        {
            if (totalSoldiers.Count < MaxSoldierPerArea)
            {
                if (enemyLimitType == EnemyLimit.LimitToTotalKillTarget)
                {
                    // Once enemyCreationCount reaches 0 the whole Update returns here, skipping
                    // the removal loop on those frames. With a limit of 3, three soldiers can be
                    // spawned.
                    if (enemyCreationCount > 0)
                    {
                        enemyCreationCount--;
                    }
                    else
                    {
                        return;
                    }
                }

                // The next spawn delay is a float between the two bounds, set before this soldier
                // is created.
                enemySoldierCreationTimer.SetTimeDuration(Random.Range(MinEnemyCreationTimeDelay, MaxEnemyCreationTimeDelay));
                // The clone sits at the prefab's own position with no rotation, and stays
                // unparented when detachEnemyFromParent is set.
                GameObject newSoldierObject = Instantiate(prefab_soldier.gameObject, prefab_soldier.transform.position, Quaternion.identity);

                if (newSoldierObject.transform.parent != Enemies)
                {
                    if (!detachEnemyFromParent)
                    {
                        newSoldierObject.transform.parent = Enemies;
                    }
                }
                newSoldierObject.SetActive(true);
                newSoldierObject.GetComponent<EnemySoldier>().SetArea(this);
                totalSoldiers.Add(newSoldierObject);

                EnemySoldier enemySoldier = newSoldierObject.GetComponent<EnemySoldier>();
                if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
                {
                    enemySoldier.SetHealth(RegionSelectionScript.Support_enemyHealth);
                }

                if (enemySoldier.GetComponent<EnemySoldier>().isAlerted || areaIsOnAlert)
                {
                    enemySoldier.GetComponent<EnemySoldier>().Alert();
                }

                // New soldiers take the area's enemyDefaultState, unlike scene soldiers, which
                // keep their own state.
                switch (enemyDefaultState)
                {
                    case EnemySoldier.EnemyState.WalkIdle:
                        enemySoldier.Walk();
                        break;
                    case EnemySoldier.EnemyState.StandIdle:
                        enemySoldier.Idle();
                        break;
                    default:
                        break;
                }
            }
        }

        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject activeSoldier = (GameObject)totalSoldiers[i];
            if (activeSoldier.GetComponent<EnemySoldier>().isDestroyed)
            {
                totalSoldiers.Remove(activeSoldier);
                Destroy(activeSoldier, 5);
                // Each death lowers the limit, and a death finding it at 1 or less enables the next
                // area. A limit of 2 enables it on the second death.
                if (totalEnemyKillLimit > 1)
                {
                    totalEnemyKillLimit -= 1;
                }
                else
                {
                    gameManager.EnableNextArea(true);
                    gameManager.gameMessageHandler.ShowNextMessage();
                }
                GamePlayComponent.EnemyOnDestroyCallback();
            }
            else if (activeSoldier.GetComponent<EnemySoldier>().isDestroyEmmediately)
            {
                // Destroyed at once rather than after 5 seconds, and when the limit runs out
                // EnableNextArea gets false instead of true, after the message is shown.
                totalSoldiers.Remove(activeSoldier);
                Destroy(activeSoldier);
                GamePlayComponent.EnemyOnDestroyCallback();
                if (totalEnemyKillLimit > 1)
                {
                    totalEnemyKillLimit -= 1;
                }
                else
                {
                    gameManager.gameMessageHandler.ShowNextMessage();
                    gameManager.EnableNextArea(false);
                }
            }
        }
    }

    public void Stop()
    {
        enemySoldierCreationTimer.Stop();

        stopped = true;
        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject activeSoldier = (GameObject)totalSoldiers[i];
            // Each live soldier is removed, and i steps back so the next entry is not skipped.
            // Entries already destroyed fail this check and stay in the list. Soldiers marked
            // isDestroyed leave the scene after 5 seconds.
            if (activeSoldier)
            {
                totalSoldiers.Remove(activeSoldier);
                i--;
                activeSoldier.GetComponent<EnemySoldier>().Stop();
                if (activeSoldier.GetComponent<EnemySoldier>().isDestroyed)
                {
                    Destroy(activeSoldier, 5);
                }
            }
        }
    }

    public void Alert()
    {
        for (int i = 0; i < totalSoldiers.Count; i++)
        {
            GameObject activeSoldier = (GameObject)totalSoldiers[i];
            // Destroyed entries fail the Unity null check and are skipped.
            if (activeSoldier)
            {
                activeSoldier.GetComponent<EnemySoldier>().Alert();
            }
        }
    }

    /// <summary>
    /// Clones the object found by tag Timer, which must exist in the scene, and untags the clone so
    /// later lookups by that tag never return clones.
    /// </summary>
    Timer CreateTimer(float delay_)
    {
        GameObject timerTemplate = GameObject.FindGameObjectWithTag("Timer");
        GameObject timerObject = Instantiate(timerTemplate, Vector3.zero, Quaternion.identity);
        timerObject.tag = "Untagged";

        Timer timerComponent = (Timer)timerObject.GetComponent("Timer");
        timerComponent.SetTimeDuration(delay_);

        return timerComponent;
    }
}
