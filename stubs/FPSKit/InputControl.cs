// Stand-in for the first-person kit's InputControl (outside package): only the members the game calls.
using UnityEngine;

/// <summary>The player's input state: look deltas read each frame, zoom, and the touch ids the on-screen controls hold (-1 = none).</summary>
public class InputControl : MonoBehaviour
{
    public bool zoomHold;
    public float lookX;
    public float lookY;
    public int fireFingerIndex = -1;
    public int scopeZoomHandlerFingerIndex = -1;
    public int moveRightLeftId = -1;
    public int switchWeaponFingerId = -1;
    public int screenMoveTouchId = -1;

    void Update()
    {
        lookX = Input.GetAxis("Mouse X");
        lookY = Input.GetAxis("Mouse Y");
    }
}
