// Stand-in for the first-person kit's PlayerWeapons (outside package): only the members the game calls.
using UnityEngine;

/// <summary>The player's weapons in order, and the index of the backup weapon.</summary>
public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int backupWeapon;
}
