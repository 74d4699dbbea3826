/*
 * A sprite button reacting to mouse or touch input through a raycast from a HUD camera. A press on
 * its own collider swaps in the pressed sprite and shrinks it with an elastic iTween scale. A
 * release puts back the rest sprite and scale. The release raises TouchDown_Click_Event only if
 * the pointer is still over the same object. In Awake, position and scale can be stretched from a
 * 960x640 reference to the current screen. The resulting scale is the base that the press
 * animation works from.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour {
	/// <summary>
	/// texture1 is shown at rest and texture2 while pressed, but only when hasTexture is set.
	/// </summary>
	public Sprite texture1, texture2;
	private bool isTouchDown;


	public event System.Action<GameObject> TouchDown_Click_Event;
	public bool hasTexture;
	public bool disabled;
	SpriteRenderer render;
	public Camera cam;
	Transform selected;
	public bool isActive = true;
	Vector3 oldPosition;
	Vector3 oldScale;
	/// <summary>
	/// Base x, y and z scale captured in Awake after any resolution adjustment; presses animate
	/// toward px-offsetX, py-offsetY and releases back to px, py.
	/// </summary>
	public float px ;
	public float py ; 
	public float pz ;
	
	/// <summary>
	/// Amount removed from the base scale while pressed, e.g. px 1.185 with offsetX 0.5 shrinks x
	/// to 0.685.
	/// </summary>
	public float offsetX = 0.5f;
	public float offsetY = 0.5f;
	public int Tagging;
	
	public bool MultiresPosition = true;
	public bool MultiresScale = true;
	/// <summary>
	/// Reference resolution at which makeMultiresolution leaves scale and position unchanged.
	/// </summary>
	public int DefaultScreenHeight = 640;
	public int DefaultScreenWidth = 960;
	/// <summary>
	/// When false, resolution scaling changes only x scale; when true, y is scaled by the same
	/// factor.
	/// </summary>
	public bool maintainAspectRation;
	
	void Awake(){
		
		// Falls back to a camera found by either tag spelling; Update needs cam set before the
		// first frame.
		if(cam==null){
			if(GameObject.FindGameObjectWithTag("HUDCamera")){
				cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();	
			}else if(GameObject.FindGameObjectWithTag("HUD Camera")){
				cam = GameObject.FindGameObjectWithTag("HUD Camera").GetComponent<Camera>();	
			}
		}
		
		if(MultiresScale && MultiresPosition)
			makeMultiresolution(true, true);
		else if(MultiresPosition)
			makeMultiresolution(false, true);
		else if(MultiresScale)
			makeMultiresolution(true, false);
		
		// Read after makeMultiresolution so the press animation and its release target the
		// adjusted scale rather than the authored one.
		px = transform.localScale.x;
		py = transform.localScale.y ;
		pz = transform.localScale.z ;
		
		
		// Also captured after the resolution step, so ResetButton restores the adjusted values.
		oldPosition = transform.position;
		oldScale = transform.localScale;
		
	} 
	
	// Use this for initialization
	void Start () {
		// The sprite renderer is fetched here rather than in Awake, so Normal, Selected and press
		// feedback rely on Start having run.
		render = gameObject.GetComponent<SpriteRenderer>();
	}
	
	public void ResetButton(){
		transform.position = oldPosition;
		transform.localScale = oldScale;
	}
	
	public void SetActive(bool s){
		isActive = s;
	}
	
	public bool IsActive(){
		return isActive;
	}
	
	public void SetDisable(bool s){
		disabled = s;
	}
	
	public bool isDisabled(){
		return disabled;
	}
	
	public void Normal(){
		if(hasTexture)
			render.sprite = texture1;
		
	}
	
	public void Selected(){
		
		if(hasTexture)

			render.sprite = texture2;
	}
	
	/// <summary>
	/// Nothing is processed while isActive is false; SetActive toggles this without disabling the
	/// component.
	/// </summary>
	void Update(){
		
		if(isActive){
			RaycastHit hit;
			// Default mouse ray; on mobile platforms it is replaced for each touch below.
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				
				// Each touch is handled independently, so any finger can press or release the
				// button.
				for(int i = 0; i < Input.touchCount;i++){
					
					Touch touch = Input.GetTouch(i);
					ray = cam.ScreenPointToRay(touch.position);
					
					if(touch.phase == TouchPhase.Began){
						// Only a hit on this object's own collider within 100 units starts a
						// press.
						if(Physics.Raycast(ray, out hit, 100) && hit.collider.transform == transform ){
							selected = transform;
							isTouchDown = true;
							
							// A disabled button still records the selection but shows no pressed
							// sprite or shrink.
							if(!disabled){
								if (hasTexture){
									render.sprite = texture2;
								}
								iTween.ScaleTo(gameObject,iTween.Hash("x",px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
								
							}
						}
					}
					
					if(touch.phase == TouchPhase.Moved){
						if(selected && !disabled){
							
							
							// While the finger stays over the pressed object the shrunk state is
							// reapplied; moving off it leaves the button as it is.
							if(Physics.Raycast(ray, out hit, 100) && selected == hit.collider.transform){
								
								if (isTouchDown){
									if (hasTexture){
										render.sprite = texture2;
									}
									iTween.ScaleTo(gameObject,iTween.Hash("x",px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
								}
								
								
								else{
									iTween.ScaleTo(gameObject,iTween.Hash("x",px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
								}
								
							}
						}
						
					} else if(touch.phase == TouchPhase.Ended){
						
						if(selected){
							if (isTouchDown){
								isTouchDown = false;
								if(!disabled){
									iTween.ScaleTo(gameObject,iTween.Hash("x",px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 	
									
									if (hasTexture){
										render.sprite = texture1;
									}	
								}
							}
							
							
							// call method click here
							if(Physics.Raycast(ray, out hit, 100)&& TouchDown_Click_Event != null &&
							   selected == hit.collider.transform ){
								// Raised only if the release ray still hits the pressed object, so
								// lifting after sliding off cancels the click; disabled does not
								// block the event.
								TouchDown_Click_Event(gameObject);
							}
							
							// Clearing the selection means later moves and releases are ignored
							// until a new press lands on this object.
							selected = null;
						} 
						
					}
				}
				
			}else{
				// The mouse path mirrors the touch phases: button down, held, and up.
				if(Input.GetMouseButtonDown (0)){
					if(Physics.Raycast(ray, out hit, 100) && hit.collider.transform == transform ){
						selected = transform;
						isTouchDown = true;
						
						if(!disabled){
							if (hasTexture){
								render.sprite = texture2;
							}
							iTween.ScaleTo(gameObject,iTween.Hash("x",px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
							
						}
						
					}
				}
				
				if(Input.GetMouseButton(0)){
					
					if(selected && !disabled){
						
						
						if(Physics.Raycast(ray, out hit, 100) && selected == hit.collider.transform){
							
							if (isTouchDown){
								if (hasTexture){
									render.sprite = texture2;
								}
								iTween.ScaleTo(gameObject,iTween.Hash("x",px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
							}
							
							
							else{
								iTween.ScaleTo(gameObject,iTween.Hash("x",px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 
							}
							
						}
					}
					
				}else if(Input.GetMouseButtonUp(0)){
					if(selected){
						if (isTouchDown){
							isTouchDown = false;
							
							if(!disabled){
								iTween.ScaleTo(gameObject,iTween.Hash("x",px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic)); 	
								
								if (hasTexture){
									render.sprite = texture1;
								}
							}
						}
						
						
						// call method click here
						if(Physics.Raycast(ray, out hit, 100) && TouchDown_Click_Event != null && selected == hit.collider.transform ){
							TouchDown_Click_Event(gameObject);
						}
						
						selected = null;
					} 
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Builds a GUI-space rectangle centered on the button's screen point, with y flipped through
	/// Screen.height because screen y grows upward.
	/// </summary>
	Rect createRect(){
		
		return new Rect(cam.WorldToScreenPoint(transform.position).x-Utils.getX(render.sprite.rect.width)/2 , 
                        Screen.height - cam.WorldToScreenPoint(transform.position).y - Utils.getY(render.sprite.rect.height)/2
		                ,Utils.getX(render.sprite.textureRect.width), Utils.getY(render.sprite.textureRect.height));
	}
	
	
	/// <summary>
	/// Scales by (DefaultScreenHeight/DefaultScreenWidth)*(screen width/screen height), e.g.
	/// 1920x1080 gives 0.667*1.778 ≈ 1.185, so scale x 1 becomes 1.185; a 960x640 screen gives
	/// factor 1.
	/// </summary>
	public void makeMultiresolution(bool MultiresScale, bool MultiresPosition) {
		
		float currWidth =  Screen.width;
		float currHeight = Screen.height;
		
		float currScaleX = transform.localScale.x;
		float currScaleY = transform.localScale.y;
		
		float newScaleX = (currScaleX * DefaultScreenHeight) / (DefaultScreenWidth) * currWidth / currHeight;
		float newScaleY = (currScaleY * DefaultScreenHeight / DefaultScreenWidth) * currWidth / currHeight;
		
		if (MultiresScale){
			if(!maintainAspectRation)
				transform.localScale = new Vector3(newScaleX, transform.localScale.y, transform.localScale.z);
			else
				transform.localScale = new Vector3(newScaleX, newScaleY, transform.localScale.z);
		}
		if (MultiresPosition) {
			
			// Only x position is stretched by the same factor; y and z stay as authored.
			float newX = transform.localPosition.x * DefaultScreenHeight / DefaultScreenWidth * currWidth / currHeight;
			
			
			
			transform.localPosition = new Vector3(newX,transform.localPosition.y,transform.localPosition.z);
		}
	}
}
