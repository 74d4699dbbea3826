/*
 * Measures elapsed seconds from a start mark, minus paused spans, on the clock given by Now.
 * StartTimer sets the mark and pause and resume add up the paused time. The elapsed getters store
 * their reading in seconds and return that stored value while the timer is paused or stopped,
 * which is -1 if it was never computed.
 */
using UnityEngine;

public class UnscaledTimer : MonoBehaviour {

    public bool isStarted;
    public bool isPaused;
    private double start = -1,startTime=-1, seconds = -1;
    private double start_paused_seconds = -1, paused_seconds = -1;
    private float timeDelay;

    /// <summary>The clock read everywhere below; Timer overrides it with scaled time.</summary>
    protected virtual float Now { get { return Time.unscaledTime; } }

    public void reset() {
        isStarted = false;
        start_paused_seconds = 0;
        paused_seconds = 0;
        isPaused = false;
        start = Now;
        startTime = 0;
    }

    public void Stop() {
        reset();
        isPaused = false;
        isStarted = false;
    }

    public void StartTimer() {
        if (isStarted)
            return;
        
        reset();
        
        startTime = 0;
        start = Now;
        isStarted = true;
        isPaused = false;
    }

    public void pause()
    {
        // Only the latest pause start is kept; resume adds Now minus that start to the paused
        // total.
        start_paused_seconds = Now;
        isPaused = true;
    }

    public void resume()
    {
        isPaused = false;
        paused_seconds += (Now - start_paused_seconds);
    }
    
    public void SetTimeDuration(float t)
    {
        timeDelay = t;
    }
    
    /// <summary>
    /// A later start cuts elapsed time by t. With start 10, Now 12 and t 5, start becomes 15, which
    /// is past Now, so the timer resets and stops.
    /// </summary>
    public void Increment(float t) {
        start = start + t;
        if (start > Now)
        {
            reset();
        }
    }
    
    public void Decrement(float t) {
        // An earlier start adds t to elapsed time; if start falls below zero, the timer resets.
        start = start - t;
        if (start < 0)
        {
            reset();
        }
    }

    public int GetElapsedTime() {
        if (!isPaused && isStarted) {
            seconds = (Now - start - paused_seconds);
            return (int)seconds;
        }
        else {
            return (int)seconds;
        }
    }
    
    public float GetElapsedSeconds() {

        if (!isPaused && isStarted) {
            seconds = (Now - start - paused_seconds);
            return (float)seconds;
        }
        else {
            return (float)seconds;
        }
    }

    /// <summary>
    /// Returns true at most once per timeDelay. With timeDelay 2, a reading of 2.1 returns true and
    /// sets the mark to 2.1, so the next true comes at 4.1 or later.
    /// </summary>
    public bool Toggle()
    {
        if (!isPaused && isStarted) {
            seconds = (Now - start - paused_seconds);
            if ((seconds - startTime) >= timeDelay)
            {            
                startTime = seconds;
                return true;
            }
            else
                return false;
           
        }

        return false;

    }

}
