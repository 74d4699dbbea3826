// Stand-in for the first-person kit's FPSPlayer (outside package): only the members the game calls.
using UnityEngine;

/// <summary>The player's health and view state, and its links to its input and weapon.</summary>
public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    /// <summary>The object holding PlayerWeapons (and WeaponEffects) and the weapons under it.</summary>
    public GameObject weaponObj;
    /// <summary>The weapon in hand: when not set, the first active one under weaponObj.</summary>
    public WeaponBehavior WeaponBehaviorComponent;
    public InputControl InputComponent;
    public bool zoomed;
    public bool wasZoomed;
    public bool crosshairEnabled = true;
    public bool enableUseGravity = true;

    void Awake()
    {
        InputComponent = GetComponent<InputControl>();
        if (WeaponBehaviorComponent == null && weaponObj != null)
            WeaponBehaviorComponent = weaponObj.GetComponentInChildren<WeaponBehavior>();
    }

    /// <summary>Takes the damage off hitPoints, which stop at 0.</summary>
    public void ApplyDamage(float damage)
    {
        hitPoints = Mathf.Max(hitPoints - damage, 0f);
    }
}
