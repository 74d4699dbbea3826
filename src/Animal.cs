/*
 * Drives an animal that cycles through a list of states on a spline path and can break off to walk
 * to food. Start plays the first state's clip and starts ToggleNextState. That coroutine waits a
 * random time for the current state, moves stateIndex to the next state, plays its clip and
 * schedules itself again. Eat sets isStoppedToggleAnimations, detaches the spline path and tweens
 * toward the food, calling moveOnUpdate on each tween step. On arrival StopEating waits
 * eatingTime, restores the saved path and restarts the cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Animal : MonoBehaviour
{
    public enum AnimalStateEnumerator
    {
        Idle,
        Walk,
        Run,
        Alert,
        Other
    }

    public float height = 2.0f; //Height of the object above the terrain.
    public int stateIndex;
    public float foodEatDistance = 1f;
    public float eatingTime = 3f;
    public int[] supportedFoodItemIndex;

    /// <summary>
    /// The hidden state, minimum time, maximum time and tween speed lists are read in parallel by
    /// stateIndex, so each needs an entry for every index of animalStateArray.
    /// </summary>
    [HideInInspector]
    public List<AnimalStateEnumerator> animalStateArray = new List<AnimalStateEnumerator>();
    [HideInInspector]
    public List<int> animalStateTimeArray = new List<int>();
    [HideInInspector]
    public List<int> animalStateMaxTimeArray = new List<int>();
    [HideInInspector]
    public List<float> animalTweenSpeed = new List<float>();
    [HideInInspector]
    public List<AnimationClip> IdleAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public List<AnimationClip> WalkAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public List<AnimationClip> RunAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public List<AnimationClip> EatAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public List<AnimationClip> OtherAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public List<AnimationClip> AlertAnimationClip = new List<AnimationClip>();
    [HideInInspector]
    public bool isLoop;

    public Animation AnimationComponent;
    bool isStoppedToggleAnimations;

    RaycastHit hit;
    SWS.PathManager oldPath;

    void Start()
    {
        stateIndex = 0;
        // Kept so StopEating can put back the spline path that Eat clears.
        oldPath = transform.GetComponent<SWS.splineMove>().pathContainer;

        StartCoroutine(PlayAnimation(animalStateArray[0], 0.3f));

        StartCoroutine(ToggleNextState(GetCurrentStateTime()));
    }

    void Update()
    {
    }

    /// <summary>
    /// Alert and Other have no case, so they play a random Idle clip. The spline speed comes from
    /// stateIndex, not animationState; both callers here pass the state at stateIndex, so the two
    /// agree.
    /// </summary>
    IEnumerator PlayAnimation(AnimalStateEnumerator animationState, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);

        // Decide which clip is going to be selected.
        List<AnimationClip> selectedAnimationClip = IdleAnimationClip;
        switch (animationState)
        {
            case AnimalStateEnumerator.Idle:
                selectedAnimationClip = IdleAnimationClip;
                break;
            case AnimalStateEnumerator.Walk:
                selectedAnimationClip = WalkAnimationClip;
                break;
            case AnimalStateEnumerator.Run:
                selectedAnimationClip = RunAnimationClip;
                break;
        }

        if (selectedAnimationClip.Count > 0)
        {
            // Integer Random.Range excludes the maximum: with 3 clips rand is 0, 1 or 2.
            int rand = Random.Range(0, selectedAnimationClip.Count);
            Debug.Log("Playing " + selectedAnimationClip[rand].name);
            AnimationComponent.CrossFade(selectedAnimationClip[rand].name, 0.4f);
            transform.GetComponent<SWS.splineMove>().ChangeSpeed(animalTweenSpeed[stateIndex]);
        }
    }

    /// <summary>
    /// Finishes at once with yield break; the approach then runs through the iTween onupdate
    /// callback, which hands the food object to moveOnUpdate on each tween step.
    /// </summary>
    public IEnumerator Eat(Transform targetToEat)
    {
        isStoppedToggleAnimations = true;

        transform.GetComponent<SWS.splineMove>().Stop();
        transform.GetComponent<SWS.splineMove>().SetPath(null);

        // Keeps the animal's own y so the tween moves only across the ground plane, while
        // moveOnUpdate sets the height from the terrain.
        Vector3 destinationPosition = new Vector3(targetToEat.position.x, transform.position.y, targetToEat.position.z);
        iTween.MoveTo(transform.gameObject, iTween.Hash("position", destinationPosition, "speed", 1, "easetype", iTween.EaseType.linear,
            "onupdate", "moveOnUpdate", "onupdateparams", targetToEat.gameObject));

        transform.LookAt(destinationPosition);
        yield break;
    }

    /// <summary>
    /// Started by moveOnUpdate on arrival. The flag is cleared before ToggleNextState starts;
    /// otherwise the new chain would end at its first check.
    /// </summary>
    IEnumerator StopEating()
    {
        iTween.Stop(transform.gameObject);
        yield return new WaitForSeconds(eatingTime);
        isStoppedToggleAnimations = false;

        Debug.Log("Resumed " + oldPath.name);
        transform.GetComponent<SWS.splineMove>().SetPath(oldPath);
        StartCoroutine(ToggleNextState(1f));
    }

    public void moveOnUpdate(GameObject targetToEat_)
    {
        // Starting 1 unit above the pivot lets the ray hit terrain up to 1 unit above the animal's
        // position.
        Vector3 rayOrigin = new Vector3(transform.position.x, transform.position.y+1f, transform.position.z);
        
        if (Physics.Raycast(rayOrigin, -transform.up, out hit ) && hit.collider && hit.collider.tag == "Terrain")
        {
            // Change the Y coordinate of the GameObject's
            // posiiton to the y coordinate of the point where
            // the Ray hit the collider, plus the height.
            transform.position = new Vector3(transform.position.x,
                hit.point.y + height,
                transform.position.z);

            Debug.Log("Hitting Terrain ");
        }

        // Measured on the ground plane, so the height above the terrain does not count against
        // foodEatDistance.
        if (Vector3.Distance(new Vector3(transform.position.x, targetToEat_.transform.position.y, transform.position.z), targetToEat_.transform.position) <= foodEatDistance)
        {
            Debug.Log("StopTween " + targetToEat_.name);
            iTween.Stop(transform.gameObject);

            // Start Eat Animation.
            if (EatAnimationClip != null && EatAnimationClip.Count >0 )
            {
                AnimationComponent.CrossFade(EatAnimationClip[0].name, 0.4f);
            }

            StartCoroutine(StopEating());
        }
    }

    /// <summary>
    /// Each run schedules the next with a fresh random duration, so the chain goes on until
    /// isStoppedToggleAnimations is true when a run begins.
    /// </summary>
    IEnumerator ToggleNextState(float time)
    {
        Debug.Log("isStoppedToggleAnimations " + isStoppedToggleAnimations);
        if (!isStoppedToggleAnimations )
        {

            Debug.Log(time);
            yield return new WaitForSeconds(time);
            AnimalStateEnumerator nextAnimalAnimation = GetNextAnimation();
            Debug.Log(nextAnimalAnimation);
            StartCoroutine(PlayAnimation(nextAnimalAnimation, 0));
            StartCoroutine(ToggleNextState(GetCurrentStateTime())); // Recall 
        }
    }

    public float GetCurrentStateTime()
    {
        // Integer Random.Range gives whole seconds and excludes the maximum: min 2 and max 5 give
        // 2, 3 or 4, and equal bounds return that value.
        return Random.Range(animalStateTimeArray[stateIndex], animalStateMaxTimeArray[stateIndex]);
    }

    public float GetCurrentStateTime(int index)
    {
        return Random.Range(animalStateTimeArray[index], animalStateMaxTimeArray[index]);
    }

    public AnimalStateEnumerator GetCurrentAnimation()
    {
        return animalStateArray[stateIndex];
    }

    public AnimalStateEnumerator GetNextAnimation()
    {
        // Wraps past the last entry: with 3 states, index 2 becomes 3 and then 0.
        stateIndex = stateIndex + 1;
        if (stateIndex >= animalStateArray.Count)
        {
            stateIndex = 0;
        }
        return animalStateArray[stateIndex];
    }

    public void CallbackEvent()
    {
    }
}
