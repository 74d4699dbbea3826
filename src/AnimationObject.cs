using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationObject : MonoBehaviour
{
    public int animIndex;
    public float delayBeforePlay;

    public GameObject[] ActiveRuntimeObjects;
    public GameObject[] DeactiveRuntimeObjects;

    void Awake()
    {
        // All listed objects start hidden until the delayed play shows them.
        SetAllObjectsActive(false);
    }

    /// <summary>
    /// Passing true activates every object in both arrays, and false hides them all.
    /// </summary>
    public void SetAllObjectsActive(bool inactive)
    {
        SetRuntimeObjectsActive(inactive);
        SetDeactiveRuntimeObjectsActive(inactive);
    }

    /// <summary>
    /// Set runtime objects active or inactive.
    /// </summary>
    /// <param name="isActive"> bool true: active, false : inactive </param>
    public void SetRuntimeObjectsActive(bool isActive)
    {
        for (int i = 0; i < ActiveRuntimeObjects.Length; i++)
        {
            ActiveRuntimeObjects[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// Set runtime objects deactive or inactive.
    /// </summary>
    /// <param name="isActive"> bool true: active, false : inactive </param>
    public void SetDeactiveRuntimeObjectsActive(bool isActive)
    {
        for (int i = 0; i < DeactiveRuntimeObjects.Length; i++)
        {
            DeactiveRuntimeObjects[i].SetActive(isActive);
        }
    }

    public void PlayAnimation()
    {
        StartCoroutine(PlayAnimationDelayed());
    }

    public void StopAnimation()
    {
        GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// delayBeforePlay is in seconds. Each PlayAnimation call starts its own wait.
    /// </summary>
    IEnumerator PlayAnimationDelayed()
    {
        yield return new WaitForSeconds(delayBeforePlay);
        SetAllObjectsActive(true);
        // Needs an Animation component on this object.
        GetComponent<Animation>().Play();
    }

    public void OnAnimationCompleteEvent(int feedback)
    {
    }
}
