/*
 * Moves its object forward along local z at a frame-rate-independent speed.
 */
using UnityEngine; 


public class BulletTrailMove : MonoBehaviour {
	
	public float speed = 1.0f;
	
	void Update () {	
		transform.Translate(0,0,speed*Time.deltaTime);
	}
}
