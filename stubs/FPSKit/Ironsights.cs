// Stand-in for the first-person kit's Ironsights (outside package): only the members the game calls.
using UnityEngine;

/// <summary>Weapon view settings the camera reads and sets.</summary>
public class Ironsights : MonoBehaviour
{
    public float sprintStrafeRoll = 2f;
    public float walkStrafeRoll = 1f;
    public float jumpAmt;
    public bool weaponZoomDamping = true;

    public void SetWeaponZoomDampingEnable(bool enable)
    {
        weaponZoomDamping = enable;
    }
}
