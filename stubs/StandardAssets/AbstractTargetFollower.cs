// Stand-in for Unity Standard Assets' Cameras.AbstractTargetFollower (outside package): only the base class the game derives from.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>Base of the camera rigs that follow a target.</summary>
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
    }
}
