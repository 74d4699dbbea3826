using UnityEngine;

/// <summary>
/// The scaled-time twin of UnscaledTimer: it reads Time.time, so it stands still while
/// Time.timeScale is 0.
/// </summary>
public class Timer : UnscaledTimer
{
    protected override float Now { get { return Time.time; } }

    /// <summary>
    /// Leaves the timer stopped and fresh, so the next StartTimer starts it again from zero.
    /// </summary>
    public void ResetTimer()
    {
        Stop();
    }
}
