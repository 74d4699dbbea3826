/*
 * Static helpers that map sizes laid out for a 960x640 screen onto the current screen, plus
 * rounding, back key and reachability checks.
 */
using UnityEngine;

public class Utils{
	
	public Utils(){
		
	}
	
	public static float Round(float value, int digits)
	{
		// Round(3.14159f, 2) scales to 314.159, rounds to 314 and divides back to 3.14.
		float mult = Mathf.Pow(10.0f, digits);
		return Mathf.Round(value * mult) / mult;
	}

	public static float getX(float valX){
		// Proportional to width, so getX(180) on a 1920-wide screen gives 360; percX and percY
		// repeat getX and getY.
		float getValX=(valX/960f)*100;
		return (getValX/100)* Screen.width;
	}
	
	public static float getY(float valY){
		float getValY=(valY/640f)*100;  
		return (getValY/100)* Screen.height;
	}

	public  bool isBackKeyPressed() {
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static float percX(float valX){
		float getValX=(valX/960f)*100;
		return (getValX/100)* Screen.width;
	}

	public static float percY(float valY){
		float getValY=(valY/640f)*100;  
		return (getValY/100)* Screen.height;
	}
	public static Vector3 getVector3(Vector3 vect){
		
		// Multiplies x by the screen's aspect ratio over 960:640; on 1920x1080 that is 0.667 times
		// 1.778, about 1.185.
		vect.x = (vect.x  * 640f / 960f) *Screen.width/Screen.height;
		return vect;
	}
	
	public static void makeMultiresObject(Transform obj){
		float objScaleX = obj.localScale.x;
		float objScaledScaleX = (objScaleX  * 640f / 960f) *Screen.width/Screen.height;
		// Only the x scale and x position change.
		
		obj.localScale = new Vector3(objScaledScaleX, obj.localScale.y, obj.localScale.z);
		
		float objScaledPositionX = (obj.localPosition.x  * 640f / 960f) *Screen.width/Screen.height;
		
		obj.localPosition = new Vector3(objScaledPositionX, obj.localPosition.y, obj.localPosition.z);
	}
	
	public static float getMultiObjectX(Transform obj){
		float objScaleX = obj.localScale.x;
		return (objScaleX  * 640f / 960f) *Screen.width/Screen.height;
	}

	public static float getMultiObjectValueX(float oldObjectWidth_){
		return (oldObjectWidth_  * 640f / 960f) *Screen.width/Screen.height;
	}
	
	public static float getMultiObjectY(Transform obj){
		
		float objScaleY = obj.localScale.y;
		// Uses 960/640 rather than 640/960, so on 1920x1080 the factor is about 2.667.
		return (objScaleY  * 960f / 640f) *Screen.width/Screen.height;
	}
	
	public static float getMultiObjPosX(float x) {
		return (x * 640f / 960f) * Screen.width / Screen.height;
	}
	
	/// <summary>
	/// Only checks the reported reachability type; NotReachable gives false.
	/// </summary>
	public static bool isInternetConnected() {
		return (Application.internetReachability  == NetworkReachability.ReachableViaLocalAreaNetwork || 
		        Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
	}
}
