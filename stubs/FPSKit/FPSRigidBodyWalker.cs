// Stand-in for the first-person kit's FPSRigidBodyWalker (outside package): only the members the game calls.
using UnityEngine;

/// <summary>The player's movement state that the camera scripts read.</summary>
public class FPSRigidBodyWalker : MonoBehaviour
{
    /// <summary>The root object the player belongs to.</summary>
    public GameObject mainObj;
    public float leanPos;
    public float leanAmt;
    public float inputX;
    public float fallingDistance;
    public bool sprintActive;
    public bool jumping;
}
