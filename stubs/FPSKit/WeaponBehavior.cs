// Stand-in for the first-person kit's WeaponBehavior (outside package): only the members the game calls.
using UnityEngine;

/// <summary>
/// One weapon: its kind, damage and bullets. Firing is done by the host; this holds the state and
/// finds the player (tag Player) for the getters.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
    public enum WeaponTypeEnum { RifleSniper, AssaultRifle }

    public WeaponTypeEnum weaponType;
    public float damage = 10f;
    public int bulletsLeft;
    public int ammo;
    public bool infiniteBullets;
    public GameObject ScopeZoomHandlerObject;
    public bool idleSway = true;

    GameObject playerObj;

    GameObject Player()
    {
        if (playerObj == null)
            playerObj = GameObject.FindGameObjectWithTag("Player");
        return playerObj;
    }

    /// <summary>Shows or hides every renderer of the weapon and its children.</summary>
    public void SetRendererActive(bool active)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            r.enabled = active;
    }

    public void DisableWeaponIdleSway()
    {
        idleSway = false;
    }

    public InputControl GetInputComponent()
    {
        return Player().GetComponent<InputControl>();
    }

    public FPSPlayer GetFPSPlayerComponent()
    {
        return Player().GetComponent<FPSPlayer>();
    }

    /// <summary>The WeaponEffects on the player's weaponObj, else on the player.</summary>
    public WeaponEffects GetWeaponEffectsComponent()
    {
        GameObject weapons = GetFPSPlayerComponent().weaponObj;
        WeaponEffects effects = weapons != null ? weapons.GetComponent<WeaponEffects>() : null;
        return effects != null ? effects : Player().GetComponent<WeaponEffects>();
    }

    /// <summary>The kill-cam bullet's animation is over; the weapon has nothing of its own to finish.</summary>
    public void OnBulletAnimationCompleteEvent()
    {
    }

    /// <summary>The kill-cam bullet is gone: the weapon works again.</summary>
    public void OnBulletDestroy_Event()
    {
        enabled = true;
    }
}
