// Stand-in for the first-person kit's WorldRecenter (outside package): only the members the game calls.
using UnityEngine;

/// <summary>When the world was last recentred on the player, and whether the player sits outside its prefab root.</summary>
public class WorldRecenter : MonoBehaviour
{
    public float worldRecenterTime;
    public bool removePrefabRoot = true;
}
