using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One enemy soldier (tag EnemySoldier), beside its Animator and EnemyFireManager. It walks its
/// area's walking spots and then the runout spots; reaching the last runout spot is an escape.
/// Once alerted it stands and fires at the player.
/// </summary>
public class EnemySoldier : MonoBehaviour
{
    public enum EnemyState
    {
        WalkIdle,
        StandIdle,
    }

    public enum SoldierType
    {
        Rifle,
        Sniper,
    }

    public enum EnemyDeathReason
    {
        NormalShot,
        Headshot,
    }

    public Animator animator;
    public EnemyState enemyState = EnemyState.WalkIdle;
    public SoldierType soldierType = SoldierType.Rifle;
    public EnemyDeathReason deathReason = EnemyDeathReason.NormalShot;

    public float health = 100.0f;
    public float walkSpeed = 1.5f;

    public bool isAlerted = false;
    public bool isDestroyed = false;
    /// <summary>
    /// Set when the soldier escaped; its area then removes it at once.
    /// </summary>
    public bool isDestroyEmmediately = false;

    Area area;
    EnemyFireManager fireManager;
    /// <summary>
    /// True once the fire manager has begun, or once the soldier is stopped and may not begin.
    /// </summary>
    bool isFireBegun = false;
    bool isPaused = false;
    List<Transform> path = new List<Transform>();
    int pathIndex;
    bool isEscapePath;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        fireManager = GetComponent<EnemyFireManager>();
    }

    public void SetArea(Area area_)
    {
        area = area_;
    }

    public Area GetArea()
    {
        return area;
    }

    public void SetHealth(float health_)
    {
        health = health_;
    }

    /// <summary>
    /// True when the damage kills a living soldier; a dead one cannot die again.
    /// </summary>
    public bool CanDie(float damage)
    {
        return !isDestroyed && damage >= health;
    }

    public void Hit(float damage)
    {
        if (isDestroyed)
        {
            return;
        }
        health -= damage;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        isDestroyed = true;
        path.Clear();
        if (deathReason == EnemyDeathReason.Headshot)
        {
            Achievements.SetHeadshots();
        }
        else
        {
            Achievements.SetNormalKills();
        }
        if (IsFireReady())
        {
            fireManager.StopFire();
        }
        animator.SetBool("Walk", false);
        animator.SetBool("Dead", true);
        foreach (BoxCollider c in GetComponentsInChildren<BoxCollider>())
        {
            c.enabled = false;
        }
    }

    /// <summary>
    /// The fire manager makes its timers in Start; until then firing waits.
    /// </summary>
    bool IsFireReady()
    {
        return fireManager != null && fireManager.fireStartTimer != null;
    }

    public void Alert()
    {
        if (isDestroyed)
        {
            return;
        }
        isAlerted = true;
        GameConstants.isAlerted = true;
        animator.SetBool("Walk", false);
        BeginFire();
    }

    void BeginFire()
    {
        if (isAlerted && !isFireBegun && !isPaused && !isDestroyed && IsFireReady())
        {
            isFireBegun = true;
            fireManager.Begin();
        }
    }

    public void Walk()
    {
        enemyState = EnemyState.WalkIdle;
        path.Clear();
        pathIndex = 0;
        isEscapePath = false;
        if (area != null)
        {
            if (area.enemyWalkingSpots != null)
            {
                path.AddRange(area.enemyWalkingSpots);
            }
            if (area.enemyRunoutSpots != null && area.enemyRunoutSpots.Length > 0)
            {
                path.AddRange(area.enemyRunoutSpots);
                isEscapePath = true;
            }
        }
        animator.SetBool("Walk", !isAlerted && path.Count > 0);
    }

    public void Idle()
    {
        enemyState = EnemyState.StandIdle;
        path.Clear();
        animator.SetBool("Walk", false);
    }

    public void Pause()
    {
        if (isPaused)
        {
            return;
        }
        isPaused = true;
        animator.speed = 0;
        if (IsFireReady())
        {
            fireManager.PauseTimers();
        }
    }

    public void Resume()
    {
        if (!isPaused)
        {
            return;
        }
        isPaused = false;
        animator.speed = 1;
        if (IsFireReady())
        {
            fireManager.ResumeTimers();
        }
    }

    public void Stop()
    {
        isFireBegun = true;
        path.Clear();
        animator.SetBool("Walk", false);
        if (IsFireReady())
        {
            fireManager.StopFire();
        }
    }

    /// <summary>
    /// The kill-cam bullet has struck this soldier: its frozen animator runs again so it falls.
    /// </summary>
    public void OnBulletCollisionEvent()
    {
        animator.speed = 1;
    }

    void Update()
    {
        BeginFire();
        if (isDestroyed || isPaused || isAlerted || pathIndex >= path.Count || GameConstants.isGameOver || GameConstants.isGamePaused || !GameConstants.isGameStarted)
        {
            return;
        }

        Vector3 target = path[pathIndex].position;
        float distance = Vector3.Distance(transform.position, target);
        float step = walkSpeed * Time.deltaTime;
        if (distance > step)
        {
            transform.LookAt(new Vector3(target.x, transform.position.y, target.z));
            transform.position += (target - transform.position) * (step / distance);
        }
        else
        {
            transform.position = target;
            pathIndex++;
            if (pathIndex >= path.Count)
            {
                animator.SetBool("Walk", false);
                if (isEscapePath)
                {
                    isDestroyEmmediately = true;
                    area.EnemyEscapeCallback();
                }
            }
        }
    }
}
