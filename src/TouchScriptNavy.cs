/*
 * Turns a drag on free screen space into look rotation and notes whether any touch rests on the
 * fire area. Update skips fingers that InputControl already gives to other controls, lets one free
 * finger steer, and sends its moves to OnTouchMoved. OnTouchMoved scales each position change by a
 * sensitivity picked from the main camera's field of view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TouchScriptNavy : MonoBehaviour {
    
    public float sensitivityZoomed;
    public float sensitivityUnZoomed;
    Rect fireButtonRect,zoomButtonRect;
    Rect crossHairRect;
    bool isZoom;
    bool isFiring;
    SmoothMouseLook smoothMouseLook;
    private InputControl inputControl;

    void Start () {
        // Anchored from the bottom-right corner: on a 960x640 screen the fire area spans x 780 to
        // 960 and y 420 to 540, measured from the top.
        fireButtonRect = new Rect (Screen.width - Utils.getX(180), Screen.height - Utils.getY(220), Utils.getY(180), Utils.getY (120));
        zoomButtonRect = new Rect (Screen.width - Utils.getX(100), Screen.height - Utils.getY(100), Utils.getY(100), Utils.getY (100));
        smoothMouseLook = transform.GetComponent<SmoothMouseLook> ();
        inputControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<InputControl> ();
    }

    public float sx, sy;
    public float rotationX, rotationY;
    RaycastHit hit;
    Ray ray;

    void Update () {
		// Cleared every frame, then set again only while some touch lies on the fire area.
		isFiring = false;
        int touchCount = Input.touchCount;
        ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        
        for(int i=0; i < touchCount; i++){
			Touch touch = Input.GetTouch (i);


			// Fingers owned by the fire, scope zoom, move or weapon switch controls never steer
			// the camera.
			if (touch.fingerId == inputControl.fireFingerIndex || touch.fingerId == inputControl.scopeZoomHandlerFingerIndex ||
				touch.fingerId == inputControl.moveRightLeftId || touch.fingerId == inputControl.switchWeaponFingerId) {
				continue;
			}

			// The first free finger to begin claims screenMoveTouchId, where -1 means no finger,
			// so only one finger steers at a time.
			if (touch.phase == TouchPhase.Began && inputControl.screenMoveTouchId == -1) {
				inputControl.screenMoveTouchId = touch.fingerId;
				OnTouchDown(touch.position);
			}

			if(touch.phase == TouchPhase.Moved && touch.fingerId == inputControl.screenMoveTouchId) {
				OnTouchMoved(touch.position);
			}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {

				if (touch.fingerId == inputControl.screenMoveTouchId) {
					inputControl.screenMoveTouchId = -1;
				}

				OnTouchUp(touch.position);
			}
        }

		// This pass also covers the fingers skipped above, so a finger on the fire button still
		// sets isFiring.
		for (int i = 0; i < touchCount; i++) {
			Touch touch = Input.GetTouch (i);

			if (isInBounds (fireButtonRect, touch.position)) {
				isFiring = true;
			}
        }

        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			if (Input.GetMouseButtonDown (0) || Input.GetKey (KeyCode.Space)) {
				OnTouchDown (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));  
			} else if (Input.GetMouseButton (0) ) {
				OnTouchMoved (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
			} else {           
				OnTouchUp (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
			}
		}
    }

    void OnTouchDown(Vector2 touch) {
        sx = touch.x;
        sy = touch.y;
    }

    void OnTouchMoved(Vector2 touch) {
        if(!isInBounds(fireButtonRect, touch) && !isInBounds(zoomButtonRect, touch)) {
            // sx and sy become the change since the last position and are then reset to this
            // position. For example, a move from x 100 to 110 with sensitivity 5 adds 2.
            sx = touch.x - sx;
            sy = touch.y - sy;
			// Above 30 degrees sensitivityZoomed is the divisor and below 30 sensitivityUnZoomed
			// is; at exactly 30 neither rotation field changes.
			if (Camera.main.fieldOfView > 30) {
				rotationX = transform.eulerAngles.y + sx / sensitivityZoomed;
				rotationY += sy / sensitivityZoomed;
			} else if (Camera.main.fieldOfView < 30) {
				rotationX = transform.eulerAngles.y + sx / sensitivityUnZoomed;
				rotationY += sy / sensitivityUnZoomed;
			}
			// SmoothMouseLook always gets the change divided by sensitivityUnZoomed, whatever the
			// field of view.
			smoothMouseLook.rotationX += sx / sensitivityUnZoomed;
			smoothMouseLook.rotationY += sy / sensitivityUnZoomed;
			rotationY = Mathf.Clamp(rotationY, -80, 70);
			sx = touch.x;
			sy = touch.y;
        }else if(isInBounds(fireButtonRect, touch)) {
            isFiring = true;
        }
    }

    bool isInBounds(Rect rect, Vector2 position) {
        // Touch y counts up from the bottom and Rect y counts down from the top, so on a 640-high
        // screen y 150 becomes 490.
        var touch = new Vector2(position.x, Screen.height - position.y);
        return rect.Contains(touch);
    }

    void OnTouchUp(Vector2 touch) {
        
    }

    void OnGUI() {
        
    }
}
