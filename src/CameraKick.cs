/*
 * Each frame while game time runs, this moves the main camera and its parent to a smoothed follow
 * of the player, then layers kick, bob, lean and strafe roll onto the camera's local angles. It
 * also computes a short landing dip that is written to Ironsights.jumpAmt. Other scripts drive it
 * through the public kick amounts, bobAngles and damp origins. Start caches components from
 * playerObj, so playerObj must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraKick : MonoBehaviour 
{
	[HideInInspector] public GameObject gun;
	/// <summary>
	/// Start reads FPSRigidBodyWalker, Ironsights, FPSPlayer and WorldRecenter from this object, so
	/// it needs all four.
	/// </summary>
	[HideInInspector] public GameObject playerObj;
	[HideInInspector] public GameObject weaponObj;
	
	private Transform myTransform;
	private FPSRigidBodyWalker FPSWalkerComponent;
	private Ironsights IronsightsComponent;
	[HideInInspector] public FPSPlayer FPSPlayerComponent;
	private WorldRecenter WorldRecenterComponent;
	/// <summary>
	/// Added each frame scaled by deltaTime*75, and reset to zero whenever this object's Animation
	/// is not playing.
	/// </summary>
	[HideInInspector] public float CameraYawAmt, CameraPitchAmt, CameraRollAmt;
   
    [HideInInspector] public Vector3 bobAngles = new Vector3(0, 0, 0);
    
    private bool landState;
	/// <summary>
	/// landValue is the landing dip: it falls for the first half of landTime after touchdown, then
	/// rises back.
	/// </summary>
	private float landStartTime, landElapsedTime, landValue, returnSpeed = 4, landTime = 0.35f, landAmt = 20, gunDown;
	[HideInInspector] public float dampOriginX, dampOriginY;
	
	private Vector3 tempLerpPos, dampVel;
	/// <summary>
	/// lerpSpeedAmt is the SmoothDamp smooth time, eased toward camSmoothSpeed or 0.025 at one unit
	/// per second.
	/// </summary>
	private float lerpSpeedAmt, camSmoothSpeed = 0.075f;
	
	private Transform playerObjTransform, mainCameraTransform;
	
	public float offsetIncreament=1.0f;
	
	private bool leanState;
	private Vector3 targetPos;
	private float strafeRollAmt;
	
	private Vector3 previousMainCameraTransform;
	
	void OnEnable()
	{
	}

	void Awake () 
	{
	}
	
	void Start () 
	{
		myTransform = transform;
		playerObjTransform = playerObj.transform;
		mainCameraTransform = Camera.main.transform;
		FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
		IronsightsComponent = playerObj.GetComponent<Ironsights>();
		FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
		WorldRecenterComponent = playerObj.GetComponent<WorldRecenter>();
		
		StartCoroutine(LateStart(1));
	}
	
	IEnumerator LateStart (float delay_) 
	{
		yield return new WaitForSeconds(delay_);

        previousMainCameraTransform = mainCameraTransform.position;
	}
	
	void LateUpdate ()
	{
		// A zero timeScale or deltaTime leaves every value frozen.
		if(Time.timeScale > 0 && Time.deltaTime > 0)
		{
			if(!GetComponent<Animation>().isPlaying)
			{
				CameraPitchAmt = 0;
				CameraYawAmt = 0;
				CameraRollAmt = 0;
			}
			
			// For 0.3/timeScale seconds after a world recenter the follow snaps to the player, so
			// SmoothDamp does not trail from the old position. At timeScale 0.5 the window is 0.6
			// seconds.
			if(WorldRecenterComponent.worldRecenterTime + (0.3f / Time.timeScale) > Time.time)
			{
				tempLerpPos = playerObjTransform.position;
				targetPos = playerObjTransform.position;
			}
			else
			{
				// && binds tighter than ||, so the normal smooth time applies when the root is
				// removed and there is no parent, or when it is kept and the parent is mainObj.
				if(WorldRecenterComponent.removePrefabRoot && playerObj.transform.parent == null || !WorldRecenterComponent.removePrefabRoot && playerObj.transform.parent == FPSWalkerComponent.mainObj.transform)
				{
					lerpSpeedAmt = Mathf.MoveTowards(lerpSpeedAmt, camSmoothSpeed, Time.deltaTime);
				}
				else
				{
					lerpSpeedAmt = Mathf.MoveTowards(lerpSpeedAmt, 0.025f, Time.deltaTime);
				}
				
				targetPos = playerObjTransform.position + (playerObjTransform.right * FPSWalkerComponent.leanPos);
				tempLerpPos = Vector3.SmoothDamp(tempLerpPos, targetPos , ref dampVel, lerpSpeedAmt, Mathf.Infinity, Time.deltaTime);
			}
			
			// Damp origins are added after smoothing, so they move the camera at once.
			Vector3 lerpPos = tempLerpPos + (playerObjTransform.right * dampOriginX) + new Vector3(0, dampOriginY, 0);
			
			mainCameraTransform.parent.transform.position = lerpPos;
			mainCameraTransform.position = lerpPos;
			
			if(Time.timeSinceLevelLoad < 1)
			{
				// During the first second after load, rotations return eight times faster.
				returnSpeed = 32;
			}
			else
			{
				returnSpeed = 4;
			}
			
			if(FPSWalkerComponent.sprintActive)
			{
				strafeRollAmt = IronsightsComponent.sprintStrafeRoll;
			}
			else
			{
				strafeRollAmt = IronsightsComponent.walkStrafeRoll;
			}
			
			// With returnSpeed 4 at 60 fps, each frame covers about 6.7% of the remaining rotation
			// back to identity.
			myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.identity, Time.deltaTime * returnSpeed);
            // A pitch kick of 1 at 60 fps adds 1.25 degrees per frame. Lean and strafe roll scale
            // with returnSpeed.
            mainCameraTransform.localEulerAngles = new Vector3((mainCameraTransform.localEulerAngles.x - bobAngles.x) + CameraPitchAmt * Time.deltaTime * 75, (mainCameraTransform.localEulerAngles.y + bobAngles.y) + CameraYawAmt * Time.deltaTime * 75, (mainCameraTransform.localEulerAngles.z - bobAngles.z) + CameraRollAmt * Time.deltaTime * 75 - FPSWalkerComponent.leanAmt * 3 * Time.deltaTime * returnSpeed - FPSWalkerComponent.inputX * strafeRollAmt * Time.deltaTime * returnSpeed);						

            landElapsedTime = Time.time - landStartTime;
			
			// The landing timer starts once per grounded period and is cleared only after a full
			// landTime in the air.
			if(FPSWalkerComponent.fallingDistance < 1.25f && !FPSWalkerComponent.jumping)
			{
				if(!landState)
				{
					landStartTime = Time.time;
					landState = true;
				}
			}
			else if(landState && landElapsedTime >= landTime)
			{
				landState = false;
			}
			
			// With landAmt 20 and landTime 0.35, landValue drops about 3.5 over 0.175 s, climbs
			// back, then resets to 0.
			if(landElapsedTime < landTime)
			{
				if(landElapsedTime > landTime / 2)
				{
					landValue += landAmt * Time.deltaTime;
				}
				else
				{
					landValue -= landAmt * Time.deltaTime;
				}
			}
			else
			{
				landValue = 0;
			}
			
			// Zooming halves the gun dip: a landValue of -3.5 gives about -0.036, or -0.018 when
			// zoomed.
			if(!FPSPlayerComponent.zoomed)
			{
				gunDown = landValue / 96;
			}
			else
			{
				gunDown = landValue / 192;
			}
			
			IronsightsComponent.jumpAmt = gunDown;
		}
	}
}
