/*
 * Cycles a civilian's animator through a list of named states set in the Inspector, holding each
 * for its time in seconds. Start clears all four animator flags and launches a coroutine that
 * applies the current state and waits. It then advances the index modulo the list length and
 * restarts itself, so the loop repeats without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class State
{
    public string stateName;
    public float time;
}

public class StateBehaviorCivilian : MonoBehaviour
{
    public State[] states;
    State currentState;
    public int currentStateIndex;
    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("Walk", false);
        anim.SetBool("Idle", false);
        anim.SetBool("Run", false);
        anim.SetBool("Dead", false);
        StartCoroutine(nextState());
    }

    IEnumerator nextState()
    {
        // Guards against an empty array or an out-of-range start index: the index resets to 0 and
        // the cycle stops.
        if (currentStateIndex >= states.Length)
        {
            currentStateIndex = 0;
            yield break;
        }

        currentState = states[currentStateIndex];

        // A name other than Walk, Run or Idle sets no flags but still waits its time.
        if (currentState.stateName == "Walk")
        {
            anim.SetBool("Walk", true);
            anim.SetBool("Idle", false);
            anim.SetBool("Run", false);
        }

        if (currentState.stateName == "Run")
        {
            anim.SetBool("Walk", false);
            anim.SetBool("Idle", false);
            anim.SetBool("Run", true);
        }

        if (currentState.stateName == "Idle")
        {
            anim.SetBool("Walk", false);
            anim.SetBool("Idle", true);
            anim.SetBool("Run", false);
        }

        yield return new WaitForSeconds(currentState.time);
        currentStateIndex = (currentStateIndex + 1) % states.Length;
        StartCoroutine(nextState());
    }
}
