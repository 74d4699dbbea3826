using UnityEngine;

/// <summary>
/// One weapon of the player's arsenal: its index, primary/secondary slot and default specs.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponPrimarySecondaryStatus
    {
        None,
        Primary,
        Secondary,
    }

    public int WeaponIndex;
    public WeaponPrimarySecondaryStatus WeaponStatus = WeaponPrimarySecondaryStatus.None;

    public float DefaultDamage;
    public float DefaultAccuracy;
    public int DefaultClipSize;
    public float DefaultZoom;

    public void SetStatus(WeaponPrimarySecondaryStatus status)
    {
        WeaponStatus = status;
    }
}
