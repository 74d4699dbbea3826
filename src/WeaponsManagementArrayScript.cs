/*
 * Collects the weapons under three container transforms, hides them, and tracks which weapon is
 * primary, secondary and selected. Awake publishes the mechanism flag and creates the list before
 * Start fills it. Whenever the primary or secondary weapon changes, its WeaponIndex is copied into
 * GameConstants.PW or SW.
 */
using System.Collections;



using UnityEngine;



public class WeaponsManagementArrayScript : MonoBehaviour

{

	public bool isPrimarySecondaryWeaponMechanismEnabled;

	
	public int zee;

    public bool aa;
	
	public Weapon primaryWeapon;

	public Weapon secondaryWeapon;

	public Weapon selectedweapon;
	
	public Transform SniperWeaponObject;
	
	public Transform RifleWeaponObject;
	
	public Transform ShotgunWeaponObject;
	
	
	Transform[] SniperArray;
	
	Transform[] AssaultRifleArray;
	
	Transform[] ShotgunArray;
	
	int totalWeaponsCount;

	/// <summary>
	/// Every Weapon found, in sniper, rifle, then shotgun child order.
	/// </summary>
	ArrayList allWeaponsList;

	void Awake(){

		GameConstants.isPrimarySecondaryWeaponMechanismEnabled = isPrimarySecondaryWeaponMechanismEnabled;

		allWeaponsList = new ArrayList ();
	}

	// Use this for initialization
	void Start ()
	{
		// HideWeapons indexes these arrays by the live childCount, so no children may be added
		// after Start.
		SniperArray= new Transform[SniperWeaponObject.childCount];
		
		AssaultRifleArray= new Transform[RifleWeaponObject.childCount];
		
		ShotgunArray=new Transform[ShotgunWeaponObject.childCount];
		
		
		// Each child is registered and then deactivated, so every weapon starts hidden.
		for(int i=0;i<SniperWeaponObject.childCount;i++)
		{
			SniperArray[i]=SniperWeaponObject.GetChild(i);

			AssignWeaponStatus(SniperArray[i].GetComponent<Weapon>());				// Setting status or primary/secondary

			SniperArray[i].gameObject.SetActive(false);
		}
		for(int i=0;i<RifleWeaponObject.childCount;i++)
		{
			AssaultRifleArray[i]=RifleWeaponObject.GetChild(i);

			AssignWeaponStatus(AssaultRifleArray[i].GetComponent<Weapon>());				// Setting status or primary/secondary

			AssaultRifleArray[i].gameObject.SetActive(false);
		}
		for(int i=0;i<ShotgunWeaponObject.childCount;i++)
		{
			ShotgunArray[i]=ShotgunWeaponObject.GetChild(i);

			AssignWeaponStatus(ShotgunArray[i].GetComponent<Weapon>());				// Setting status or primary/secondary

			ShotgunArray[i].gameObject.SetActive(false);
		}
		
		
		totalWeaponsCount = SniperArray.Length + AssaultRifleArray.Length + ShotgunArray.Length;


		// PW and SW are written only when both roles were found; otherwise they keep earlier
		// values.
		if (primaryWeapon && secondaryWeapon) {
			GameConstants.PW = primaryWeapon.WeaponIndex;
			GameConstants.SW = secondaryWeapon.WeaponIndex;
		}
	}
	
	public Transform[] GetSniperArray()
	{
		return SniperArray;
	}
	
	public Transform[] GetAssaultRifleArray()
	{
		return AssaultRifleArray;
	}
	
	public Transform[] GetShotgunArray()
	{
		return ShotgunArray;
	}


	public ArrayList GetAllWeaponList(){
		return allWeaponsList;
	}


	public int GetTotalWeaponsCount() {
		return totalWeaponsCount;
	}

	public void ShowSpecs() {

		// Unity's object check treats a null or destroyed weapon as false, so nothing is logged
		// without a selection.
		if (GetSelectedWeapon ()) {
			Debug.Log ("Default Damage: " + GetSelectedWeapon ().DefaultDamage);
			Debug.Log ("Default Accuracy: " + GetSelectedWeapon ().DefaultAccuracy);
			Debug.Log ("Default ClipSize: " + GetSelectedWeapon ().DefaultClipSize);
			Debug.Log ("Default Zoom: " + GetSelectedWeapon ().DefaultZoom);
		}

	}


	public Weapon GetPrimaryWeapon() {
		return primaryWeapon;
	}

	public Weapon GetSecondaryWeapon() {
		return secondaryWeapon;
	}

	public Weapon GetSelectedWeapon() {
		return selectedweapon;
	}

	public void SetSelectedWeapon(Weapon weapon_) {
		selectedweapon = weapon_;
	}

	private void AssignWeaponStatus(Weapon weapon) {
		
		// Added before the flag check, so the list holds every weapon whether or not roles are
		// used.
		allWeaponsList.Add (weapon);

		if (!isPrimarySecondaryWeaponMechanismEnabled) {
			return;
		}
		weapon.gameObject.SetActive (false);	
		// Status None matches no case. If several weapons share a role, the last one in sniper,
		// rifle, shotgun order wins.
		switch (weapon.WeaponStatus) {
		case Weapon.WeaponPrimarySecondaryStatus.Primary:
			primaryWeapon = weapon;
			break;
		case Weapon.WeaponPrimarySecondaryStatus.Secondary:
			secondaryWeapon = weapon;
			break;
		}
	}




	public void SetPrimaryWeapon(Weapon weapon) {

		if (weapon.WeaponStatus == Weapon.WeaponPrimarySecondaryStatus.Primary) {
			return;
		}
		// Promoting the secondary swaps the roles: with primary A and secondary B,
		// SetPrimaryWeapon(B) leaves B primary and A secondary.
		if (weapon.WeaponStatus == Weapon.WeaponPrimarySecondaryStatus.Secondary) {
			weapon.SetStatus (Weapon.WeaponPrimarySecondaryStatus.Primary);
			if (primaryWeapon) {
				primaryWeapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.Secondary);
			}

			secondaryWeapon = primaryWeapon;
			primaryWeapon = weapon;
		} else {
			// A weapon with no role replaces the primary, which drops to None; the secondary
			// stays.
			if (primaryWeapon) {
				primaryWeapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.None);
			}
			primaryWeapon = weapon;
			weapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.Primary);
		}

		// Empty roles are skipped, so GameConstants keeps the old index when a swap leaves a role
		// empty.
		if (primaryWeapon) {
			GameConstants.PW = primaryWeapon.WeaponIndex;
		}

		if (secondaryWeapon) {
			GameConstants.SW = secondaryWeapon.WeaponIndex;
		}
	}

	public void SetSecondaryWeapon(Weapon weapon) {

		if (weapon.WeaponStatus == Weapon.WeaponPrimarySecondaryStatus.Secondary) {
			return;
		}
		// The reverse swap: with primary A and secondary B, SetSecondaryWeapon(A) makes B primary
		// and A secondary.
		if (weapon.WeaponStatus == Weapon.WeaponPrimarySecondaryStatus.Primary) {
			if (secondaryWeapon) {
				secondaryWeapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.Primary);
			}
			weapon.SetStatus (Weapon.WeaponPrimarySecondaryStatus.Secondary);
			primaryWeapon = secondaryWeapon;
			secondaryWeapon = weapon;
		} else {
			if (secondaryWeapon) {
				secondaryWeapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.None);
			}
			secondaryWeapon = weapon;
			weapon.SetStatus(Weapon.WeaponPrimarySecondaryStatus.Secondary);
		}

		if (primaryWeapon) {
			GameConstants.PW = primaryWeapon.WeaponIndex;
		}
		
		if (secondaryWeapon) {
			GameConstants.SW = secondaryWeapon.WeaponIndex;
		}

	}


	/// <summary>
	/// Deactivates every collected weapon, not only the selected one.
	/// </summary>
	public void HideWeapons(){
		
		for(int i=0;i<SniperWeaponObject.childCount;i++){
			SniperArray[i].gameObject.SetActive (false);
		}
		
		for(int i=0;i<RifleWeaponObject.childCount;i++){
			AssaultRifleArray[i].gameObject.SetActive (false);
		}
		
		for(int i=0;i<ShotgunWeaponObject.childCount;i++){
			ShotgunArray[i].gameObject.SetActive (false);
		}
		
	}
	
	
}
