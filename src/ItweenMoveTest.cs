using UnityEngine;

/// <summary>
/// Moves the player through its points one after another with iTween while enabled. Turning it
/// off (as boarding the chopper does) stops the move.
/// </summary>
public class ItweenMoveTest : MonoBehaviour
{
    public Transform[] points;
    /// <summary>
    /// Units a second.
    /// </summary>
    public float speed = 2.0f;

    int pointIndex;

    void OnEnable()
    {
        MoveToNextPoint();
    }

    void OnDisable()
    {
        iTween.Stop(gameObject);
    }

    void MoveToNextPoint()
    {
        if (points == null || pointIndex >= points.Length)
        {
            return;
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", points[pointIndex].position, "speed", speed, "easetype", iTween.EaseType.linear,
            "oncomplete", "OnPointReached", "oncompletetarget", gameObject));
    }

    public void OnPointReached()
    {
        pointIndex++;
        MoveToNextPoint();
    }
}
