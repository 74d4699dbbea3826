using UnityEngine;
using System.Collections;

/// <summary>
/// A sniper's laser sight. Once aligned to the weapon it waits the designation time, then swings
/// its beam from the weapon's line of fire onto the player over the converge time.
/// </summary>
public class LaserScopeCSharp : MonoBehaviour
{
    /// <summary>
    /// Where the beam points.
    /// </summary>
    public Vector3 aimPoint;

    Transform weapon;
    float convergeTime;
    float designationTime;
    float aimTime;
    Vector3 startAimPoint;

    public IEnumerator ResetTransform(Transform weapon_, float delay)
    {
        yield return new WaitForSeconds(delay);
        weapon = weapon_;
        transform.position = weapon.position;
        transform.rotation = weapon.rotation;
        startAimPoint = weapon.position + weapon.forward * 100.0f;
        aimPoint = startAimPoint;
        aimTime = 0;
    }

    public void SetPlayerHitSpawnPointsConvergeSpeed(float time)
    {
        convergeTime = time;
    }

    public void SetLaserDesignationTime(float time)
    {
        designationTime = time;
    }

    void Update()
    {
        Camera player = Camera.main;
        if (weapon == null || player == null)
        {
            return;
        }
        aimTime += Time.deltaTime;
        float t = convergeTime > 0 ? (aimTime - designationTime) / convergeTime : 1.0f;
        t = Mathf.Clamp(t, 0.0f, 1.0f);
        aimPoint = startAimPoint + (player.transform.position - startAimPoint) * t;
        transform.position = weapon.position;
        transform.LookAt(aimPoint);
    }
}
