/*
 * Applies the effect of a shot to the hit object, chosen by substrings in its name and by the
 * level number read from PlayerPrefs at Start. PlayerIsFiring runs whenever the static
 * OnPlayerFiredEvent is invoked while this component is enabled. Civilians die, civilian enemies
 * are flagged dead or animated dead depending on the level, and cars lose health.
 */
using UnityEngine;

public class DetectPlayerFiring : MonoBehaviour
{
    public static System.Action<GameObject> OnPlayerFiredEvent;
    int currentLevel;
    // Use this for initialization
    void OnEnable()
    {
        OnPlayerFiredEvent += PlayerIsFiring;
    }
    void OnDisable()
    {
        OnPlayerFiredEvent -= PlayerIsFiring;
    }

    void Start()
    {
        currentLevel = PlayerPrefs.GetInt("LevelNo");
    }

    public void PlayerIsFiring(GameObject go)
    {
        // A name such as "CivilianEnemy_1" does not contain "Civilian_", so enemies fall through
        // to the next branch.
        if (go.name.Contains("Civilian_"))
        {
            Debug.Log("Civilian is on firing : " + go.name);
            go.GetComponent<BoxCollider>().enabled = false;
            go.GetComponent<Animator>().SetBool("Dead", true);
        }
        else if (go.name.Contains("CivilianEnemy_"))
        {
            Debug.Log("CivilianEnemy is on firing : " + go.name);
            if(currentLevel == 3 || currentLevel ==6)
            {
                if (go.GetComponent<DetectFireAndRun>() != null)
                {
                    go.GetComponent<DetectFireAndRun>().isDead = true;
                }
          
            go.GetComponent<BoxCollider>().enabled = false;
            }
            if (currentLevel == 8 || currentLevel == 9)
            {
                go.gameObject.GetComponent<Animator>().SetBool("Dead", true);
            }

        }
        else if (go.name.Contains("Car_"))
        {
            Debug.Log("Car is on firing : " + go.name);
            if(currentLevel == 2 || currentLevel == 7 || currentLevel == 8 )
            {
                if (go.GetComponent<CarHealth>() != null)
                {
                    // Each shot takes 5 health; a car at 20 reaches 0 after four shots, and
                    // CarHealth then stops it.
                    if (go.GetComponent<CarHealth>().carHealth >= 0)
                    {
                        go.GetComponent<CarHealth>().carHealth -= 5;
                        Debug.Log("Apply damage to Enemy Car Health");
                    }
                }
            }

        }
    }
}
