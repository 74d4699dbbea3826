using UnityEngine;

/// <summary>
/// On the player: plays and stops the scene's AnimationObjects whose animIndex is a message group
/// of GameMessageHandler.
/// </summary>
public class GameAnimationHandler : MonoBehaviour
{
    public void PlayRelevantAnimation(int group)
    {
        foreach (AnimationObject animationObject in FindObjectsOfType<AnimationObject>())
        {
            if (animationObject.animIndex == group)
            {
                animationObject.PlayAnimation();
            }
        }
    }

    /// <summary>
    /// Stops the group's animations and hands them the feedback; true when there were any.
    /// </summary>
    public bool StopRelevantAnimation(int group, int feedback)
    {
        bool stopped = false;
        foreach (AnimationObject animationObject in FindObjectsOfType<AnimationObject>())
        {
            if (animationObject.animIndex == group)
            {
                animationObject.StopAnimation();
                animationObject.OnAnimationCompleteEvent(feedback);
                stopped = true;
            }
        }
        return stopped;
    }
}
