/*
 * Each Update, unless the game is over, paused or won, this clamps the public yaw and pitch
 * angles, adds pending recoil and slerps this transform toward the result relative to a stored
 * base yaw. Roll is then zeroed. Limits come from constraint[0] when it exists. When timeScale is
 * zero, it unlocks and shows the cursor instead.
 */
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
	private InputControl InputComponent;
	private GameObject playerObj;
	
	public float sensitivity = 4.0f;
	/// <summary>
	/// Copied from sensitivity in Start and used only in the recoil checks.
	/// </summary>
	[HideInInspector] public float sensitivityAmt = 4.0f;
	
	/// <summary>
	/// The four limits below are defaults, overwritten each frame from constraint[0] when it
	/// exists.
	/// </summary>
	private float minimumX = -360.0f;
	
	private float  maximumX = 360.0f;
	 
	private float  minimumY =- 85.0f;
	
	private float  maximumY = 85.0f;
	
	/// <summary>
	/// At 60 fps and timeScale 1, this covers about 35% of the remaining rotation per frame.
	/// </summary>
	public float  smoothSpeed = 0.35f;
	
	public float rotationX = 0.0f;
	
	public float rotationY = 0.0f;
	
	[HideInInspector] public float inputY;
	
	private Quaternion originalRotation;
	
	private Transform myTransform;
	
	/// <summary>
	/// Recoil is added on top of the clamped angles and is folded into rotationX/rotationY only by
	/// the checks in Update.
	/// </summary>
	[HideInInspector] public float recoilX = 0;
	[HideInInspector] public float recoilY = 0;
	
	[System.Serializable]
    public class Constraint
    {
        /// <summary>
        /// Only element 0 of the array is read.
        /// </summary>
        public int minX, maxX, minY, maxY;
    }

	[SerializeField] public Constraint[] constraint;
	public bool enableConstraints = true;

	public Transform PlayerPosition;

	void Awake () {
	}
	
	public float oldMinimumX, oldMaximumX, oldMinimumY, oldMaximumY;

	void Start () 
	{
		myTransform = transform;
		rotationX = rotationY = 0.0f;
		// Requires Camera.main to carry CameraKick with playerObj set, and playerObj to have
		// InputControl.
		playerObj = Camera.main.transform.GetComponent<CameraKick>().playerObj;
		InputComponent = playerObj.GetComponent<InputControl>();
		
		if(GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		
		originalRotation = myTransform.localRotation;
		
		// Keeps only the camera's world yaw as the base, dropping its pitch and roll.
		originalRotation.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
		
		sensitivityAmt = sensitivity;

		if(constraint != null && constraint.Length > 0)
		{
			oldMaximumX = constraint[0].maxX;
			oldMinimumX = constraint[0].minX;
			oldMaximumY = constraint[0].maxY;
			oldMinimumY = constraint[0].minY;
		}


	}

	/// <summary>
	/// Sets the world rotation and rebuilds the base yaw from the camera. rotationX and rotationY
	/// are left unchanged.
	/// </summary>
	public void ResetRotationAngles (Quaternion rot)
	{
		transform.rotation = rot;
		myTransform = transform;
		originalRotation = myTransform.localRotation;
		
		originalRotation.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
		
	}
	
	void Update () 
	{
		if(GameConstants.isGameOver || GameConstants.isGamePaused || GameConstants.MISSION_STATUS == GameConstants.MISSION_STATUS_ENUM.Successfull)
		{
			return;
		}
		
		if(Time.timeScale > 0 && Time.smoothDeltaTime > 0)
		{
			if(constraint != null && constraint.Length > 0)
			{
				maximumX = constraint[0].maxX;
				minimumX = constraint[0].minX;
				maximumY = constraint[0].maxY;
				minimumY = constraint[0].minY;
			}
			
			// Example: maximumY 85, lookY 20, sensitivityAmt 4 gives 5, so a recoilY of 6 is
			// folded into rotationY and cleared.
			if(maximumY - InputComponent.lookY * sensitivityAmt * Time.timeScale < recoilY)
			{
				rotationY += recoilY;
				recoilY = 0;
			}
			
			if(maximumX - InputComponent.lookX * sensitivityAmt * Time.timeScale < recoilX)
			{
				rotationX += recoilX;
				recoilX = 0;
			}
			
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			// The pitch limits shift by recoilY, so rotationY+recoilY stays within min..max. With
			// max 85 and recoilY 5, rotationY is capped at 80.
			rotationY = ClampAngle(rotationY, minimumY - recoilY, maximumY - recoilY);
			
			inputY = rotationY;
		
			// Yaw rotation
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX + recoilX, Vector3.up);
			// Pitch rotation
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + recoilY, -Vector3.right);
			
			// Dividing by timeScale undoes the scaling in smoothDeltaTime, so the smoothing holds
			// its real-time rate in slow motion.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, originalRotation * xQuaternion * yQuaternion, smoothSpeed * Time.smoothDeltaTime * 60 / Time.timeScale);
			
			//fix rotations
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
		}
		else
		{
			Screen.lockCursor = false;
			Cursor.visible = true;
		}
		
	}
	
	/// <summary>
	/// % keeps the sign, so 370 becomes 10 and -370 becomes -10. The result is then clamped, so 100
	/// with a max of 85 gives 85.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) 
	{
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F)) 
		{
			if (angle < -360F) 
			{
				angle += 360F;
			}
			if (angle > 360F) 
			{
				angle -= 360F;
			}
		}
		return Mathf.Clamp (angle, min, max);
	}
}
