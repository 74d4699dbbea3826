/*
 * Drives a paired civilian's reaction to gunfire. Each enabled instance subscribes to the shared
 * static OnPlayerFiredEvent, which switches its animator from walking to running. Every frame it
 * also stops its own movement and slows its sibling once it is marked dead, and it starts running
 * if the sibling is dead.
 */
using UnityEngine;

public class DetectFireAndRun : MonoBehaviour
{
    public static System.Action OnPlayerFiredEvent;

    public GameObject sibling;
    public bool isDead;
    Animator anim;
    // Use this for initialization
    void OnEnable()
    {
        OnPlayerFiredEvent += AlertAllCivilianEnemies;
    }
    void OnDisable()
    {
        OnPlayerFiredEvent -= AlertAllCivilianEnemies;
    }
    void Start()
    {
        isDead = false;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {
            anim.SetBool("Dead", true);
            GetComponent<SWS.splineMove>().Pause(0);
            sibling.GetComponent<SWS.splineMove>().ChangeSpeed(5);
        }

        if(sibling.GetComponent<DetectFireAndRun>().isDead)
        {
            anim.SetBool("Walk", false);
            anim.SetBool("Run", true);
        }
      

    }

    void AlertAllCivilianEnemies()
    {
             anim.SetBool("Walk", false);
             anim.SetBool("Run", true);
        
        
    }
}
