// Stand-in for the first-person kit's WeaponEffects (outside package): only the members the game calls.
using UnityEngine;

/// <summary>Hit effects: a copy of impactMark (when set) stuck to what was hit, facing out of the surface.</summary>
public class WeaponEffects : MonoBehaviour
{
    public GameObject impactMark;
    public float markLifetime = 10f;

    public void ImpactEffects(RaycastHit hit, Transform hitTransform)
    {
        if (impactMark == null)
            return;
        GameObject mark = Instantiate(impactMark, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
        mark.transform.parent = hitTransform;
        mark.SetActive(true);
        Destroy(mark, markLifetime);
    }
}
