/*
 * Drives an enemy soldier's gunfire against the player camera through three cloned timers. Begin
 * starts a warm-up timer, sets the firing animation, and makes the soldier face the player. Once
 * the warm-up timer toggles, Update starts the burst and fire timers. Each fire-timer toggle opens
 * a burst, and each burst-timer toggle fires one raycast shot with flash, sound, damage and, for
 * rifles, a tracer trail. A clip running dry, or a sniper hit, closes the burst and adjusts the
 * area's count of firing soldiers. Start must run before Begin because it creates the timers and
 * finds the soldier.
 */
using UnityEngine;

public class EnemyFireManager : MonoBehaviour 
{	
	private Animator animator;
	public Transform EnemySpineObject;
	private bool isFiring = false;
	private bool lookAtPlayer = false;
	private bool isReady = false;
	private bool isStartedFiring = false;

	/// <summary>
	/// fireStartTimer delays the first burst, fireTimer spaces bursts, and burstTimer spaces shots
	/// within a burst.
	/// </summary>
	public Timer fireStartTimer;
	public Timer burstTimer;
	public Timer fireTimer;
	[HideInInspector]
	public Transform LaserObject;

	public float fireStartDelay = 3.0f;
	public float firingSpeed = 0.1f;
	public float warningTime = 3.0f;
	public float firingDelay;
	/// <summary>
	/// With infiniteBullets off, clipSize counts the clips left and Reload refuses once it would
	/// reach zero.
	/// </summary>
	public int clipSize = 5;
	public int bulletsPerClip = 5;
	/// <summary>
	/// Holds the shots left in the current clip: it counts down per shot and is refilled to
	/// bulletsPerClip.
	/// </summary>
	public int bulletsUsed = 5;
	public bool infiniteBullets = true;
	public AudioClip fire_audioclip;
	private AudioSource audio_source;
	
	public GameObject muzzleFlash;
	public GameObject muzzleLight;
	private Color muzzleFlashTintColor;
	public GameObject PlayerObject;
	
	private EnemySoldier soldier;
	private GameObject muzzlePosition;
	public Transform[] WeaponObj;
	[HideInInspector]
	public Transform enemyBulletTrailTracer = null;
	
	private RaycastHit hit;
	
	void Awake(){
		animator = transform.GetComponent<Animator> ();
	}

	// Use this for initialization
	void Start () {
		bulletsUsed = bulletsPerClip;
		// Create Timer
		fireStartTimer = CreateTimer(fireStartDelay);
		burstTimer = CreateTimer(firingSpeed);
		fireTimer = CreateTimer(fireStartDelay);
		
		soldier = transform.GetComponent<EnemySoldier>();
		// Needs an EnemySoldier on the same object whose area chain leads to the FPS camera used
		// as the aim target.
		PlayerObject = soldier.GetArea().GetGameManager().GetFPSCamera().gameObject;
		
		audio_source = gameObject.AddComponent<AudioSource>();
		audio_source.clip = fire_audioclip;
		audio_source.volume = 0.1f;
		audio_source.maxDistance= 1000;
		audio_source.loop = false;
		audio_source.playOnAwake = false;
		audio_source.Stop();
		
		// Alpha 0 keeps the flash invisible until a shot sets it to 1.
		muzzleFlashTintColor =  new Color(1f, 1f, 1f, 0f);
		
		if(muzzleFlash)
		{
			muzzleFlash.GetComponent<Renderer>().material.color = muzzleFlashTintColor;
			// Enlarges the flash threefold in x and y, leaving z.
			muzzleFlash.transform.localScale = new Vector3(muzzleFlash.transform.localScale.x*3, muzzleFlash.transform.localScale.y*3, muzzleFlash.transform.localScale.z);
		}
		
		// The laser stays hidden until Begin turns it on for snipers.
		LaserObject.gameObject.SetActive(false);
		
		if (WeaponObj != null) {
			if (WeaponObj.Length > 0) {
				StartCoroutine (LaserObject.GetComponent<LaserScopeCSharp> ().ResetTransform (WeaponObj [0].transform, 0.3f));
				LaserObject.GetComponent<LaserScopeCSharp> ().SetPlayerHitSpawnPointsConvergeSpeed (firingDelay);
				LaserObject.GetComponent<LaserScopeCSharp> ().SetLaserDesignationTime (0.4f);
			}
		}
	}
	
	public void Begin()
	{
		// Hidden first so that only snipers show the laser, which is re-aimed at the first weapon
		// each time firing begins.
		LaserObject.gameObject.SetActive(false);
		
		if(soldier.soldierType == EnemySoldier.SoldierType.Sniper)
		{
			LaserObject.gameObject.SetActive(true);
			StartCoroutine(LaserObject.GetComponent<LaserScopeCSharp>().ResetTransform(WeaponObj[0].transform, 0.3f));
			LaserObject.GetComponent<LaserScopeCSharp>().SetPlayerHitSpawnPointsConvergeSpeed(firingDelay);
		}
		
		fireStartTimer.StartTimer();
		animator.SetTrigger("MeleeAttack");
		animator.SetInteger("ATK_ID", 1);
		animator.SetBool("isFiring", true);
		
		lookAtPlayer = true;
		
		if(muzzleFlash)
		{
			muzzleLight.SetActive(true);
			muzzleFlash.SetActive(true);
		}
	}
	
	/// <summary>
	/// Resuming restarts the full warm-up through Begin rather than continuing mid-burst.
	/// </summary>
	public void Resume()
	{
		Begin();
	}
	
	public void StopFire()
	{
		animator.SetBool("isFiring", false);
		LaserObject.gameObject.SetActive(false);
		lookAtPlayer = false;
        StopTimers();
		Hide ();
	}
	
	void Update () {

		// A destroyed soldier or a paused or finished game freezes facing, flash fading and all
		// timer checks.
		if (soldier.isDestroyed || GameConstants.isGameOver || GameConstants.isGamePaused) {
			return;
		}

		if(lookAtPlayer)
		{
			transform.LookAt(PlayerObject.transform);
		}
		
		// Clears MeleeAttack once the fire state is reached so the trigger does not fire the
		// transition again.
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("Fire.StandFire")){
			animator.ResetTrigger("MeleeAttack");
		}
		
		// Fades the flash by 0.05 alpha per frame from the material's current alpha, so a shot at
		// alpha 1 fades out over about 20 frames. The light is switched off each frame, so it
		// lights only the frame of a shot.
		if (muzzleFlash)
		{
			muzzleFlash.GetComponent<Renderer>().material.SetColor("_TintColor", muzzleFlashTintColor);
			muzzleLight.GetComponent<Light>().enabled = false;
			
			if(muzzleFlashTintColor.a > 0)
				muzzleFlashTintColor =  new Color(1f, 1f, 1f, muzzleFlash.GetComponent<Renderer>().material.color.a-0.05f);
			else muzzleFlashTintColor =  new Color(1f, 1f, 1f, 0f);
			
			muzzleFlash.GetComponent<Renderer>().material.color = muzzleFlashTintColor;
		}
		
		// Warm-up over: the start timer is stopped so this block runs once per Begin, and shot and
		// burst timing take over.
		if(fireStartTimer.Toggle())
		{
			fireStartTimer.Stop();
			burstTimer.StartTimer();
			fireTimer.StartTimer();
			isReady = true;
		}
		
		if(fireTimer.Toggle())
		{
			isStartedFiring = true;
			if(isStartedFiring)
			{
				// Counted up when a burst opens and down when it ends: its clip empties or a
				// sniper hits.
				soldier.GetArea().firingSoldiersCount++;
				fireTimer.SetTimeDuration(firingDelay);
			}
		}
		
		if(isStartedFiring)
		{
			if (burstTimer.Toggle())
			{
				// Shots start 4 units above the soldier's pivot.
				Vector3 srcPosition = new Vector3(transform.position.x, transform.position.y+ 4.0f, transform.position.z);
				
				float distance = Vector3.Distance(PlayerObject.transform.position, srcPosition);
				
				GameObject bulletTrailObj = null;
				
				// With bulletsPerClip 5 the fifth shot brings this to 0 and closes the burst. That
				// shot is still fired below. The next burst is scheduled only if Reload succeeds.
				bulletsUsed--;
				
				if(bulletsUsed <= 0)
				{
					isStartedFiring = false;
					fireTimer.Stop();
					
						soldier.GetArea().firingSoldiersCount--;
						if(Reload())
						{
							fireTimer.SetTimeDuration(firingDelay);
							fireTimer.StartTimer();
						}
				}
				
				if(soldier.soldierType == EnemySoldier.SoldierType.Rifle)
				{
					// A rifle tracer is spawned at the first weapon's origin, or at the soldier if
					// no weapon is set.
					bulletTrailObj = GameObject.Instantiate(enemyBulletTrailTracer.gameObject);
					if (WeaponObj.Length > 0) {
						bulletTrailObj.transform.parent = WeaponObj [0].transform;
					} else {
						bulletTrailObj.transform.parent = transform;
					}
					bulletTrailObj.transform.localPosition = Vector3.zero;
					bulletTrailObj.transform.localRotation = Quaternion.identity;
				}
				
				// The ray stops at the player's distance, so anything in between takes the hit and
				// no damage is dealt.
				if(Physics.Raycast(srcPosition, PlayerObject.transform.position - srcPosition, out hit, distance))
				{
					if(hit.collider.tag == "Player")
					{
						muzzleFlashTintColor =  new Color(1f, 1f, 1f, 1f);
						// Random.Range with ints excludes the upper bound: the flash spins 0 to
						// 359 degrees and the light intensity is 6 or 7.
						muzzleFlash.transform.Rotate(0f, 0f, Random.Range(0, 360));
						
						muzzleLight.GetComponent<Light>().enabled = true;
						muzzleLight.GetComponent<Light>().intensity = Random.Range (6, 8);
						audio_source.PlayOneShot(fire_audioclip);
						
						if(soldier.soldierType == EnemySoldier.SoldierType.Rifle)
						{
							bulletTrailObj.GetComponent<BulletTrailCaster>().CreateBulletTrail(hit.collider.transform);
						}
						
						// Sniper
						if(soldier.soldierType == EnemySoldier.SoldierType.Sniper)
						{
							GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().ApplyDamage(5);
							burstTimer.Stop();
							fireTimer.ResetTimer();
							fireTimer.StartTimer();
							
							fireStartTimer.ResetTimer();
							fireStartTimer.StartTimer();
							if(isStartedFiring)
								soldier.GetArea().firingSoldiersCount--;
							isStartedFiring = false;
						}
						
						// Rifle Man
						else if(Random.Range(0, 10) > 2)
						{
							GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().ApplyDamage(5);
						}
						
					}
					else
					{
						Debug.Log("Player not found");
						if(soldier.soldierType == EnemySoldier.SoldierType.Rifle)
						{
							bulletTrailObj.GetComponent<BulletTrailCaster>().CreateBulletTrail();
						}
					}
				}
				else
				{
					if(soldier.soldierType == EnemySoldier.SoldierType.Rifle)
					{
						bulletTrailObj.GetComponent<BulletTrailCaster>().CreateBulletTrail();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Refills the clip and returns true, or returns false when finite clips run out. With clipSize
	/// 5 it allows four refills: 5 down to 1, then 1 - 1 is not above 0. On false, bulletsUsed
	/// stays at 0 and fireTimer stays stopped, so no further burst is scheduled.
	/// </summary>
	public bool Reload()
	{
		if(!infiniteBullets)
		{
			if(clipSize - 1 > 0)
			{
				clipSize--;
				bulletsUsed = bulletsPerClip;
			}
			else {
				Debug.Log("Max Clipsize Reached ");
				return false;
			}
		}
		else
		{
			bulletsUsed = bulletsPerClip;
		}
		
		return true;
	}
	
	/// <summary>
	/// Pause and resume act on all three timers together, keeping their relative timing.
	/// </summary>
	public void PauseTimers()
	{
		fireStartTimer.pause();
        fireTimer.pause();
        burstTimer.pause();
	}
	
	public void ResumeTimers()
	{
		fireStartTimer.resume();
        fireTimer.resume();
        burstTimer.resume();
	}
	
	public void StopTimers()
	{
		fireStartTimer.Stop();
        fireTimer.Stop();
        burstTimer.Stop();	
	}
	 
	/// <summary>
	/// Hides both flash objects, checked through muzzleLight.
	/// </summary>
	public void Hide()
	{
		if(muzzleLight)
		{
			muzzleLight.SetActive(false);
			muzzleFlash.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clones the scene object tagged Timer and untags the clone, so later lookups by tag still
	/// find the template rather than a clone. Each call yields an independent timer set to the
	/// given duration.
	/// </summary>
	private Timer CreateTimer(float delay_)
	{
		GameObject originalTimer = GameObject.FindGameObjectWithTag ("Timer");
		GameObject timerObject = GameObject.Instantiate (originalTimer, Vector3.zero, Quaternion.identity);
		timerObject.tag = "Untagged";
		Timer timer = (Timer)timerObject.GetComponent ("Timer");
		timer.SetTimeDuration(delay_);
		
		return timer;
	}
}
