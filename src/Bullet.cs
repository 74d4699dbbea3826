/*
 * Drives a slow-motion bullet-cam shot: a bullet carrying its own child camera creeps forward
 * until an animation callback, then flies at the enemy chosen by a raycast. When it hits a
 * collider whose transform or any ancestor is tagged EnemySoldier, it kills that soldier, plays
 * sounds, spawns blood and optional headshot text, and tweens the global time scale.
 * setTargetObject must run first, because later steps read the stored hit and targetEnemy. A hit
 * on anything else destroys the bullet, and OnDestroy then raises the destroy event.
 */
using UnityEngine;
using System.Collections;


using System;

public class Bullet : MonoBehaviour {
    private Camera cam;
    public GameObject targetEnemy;
    /// <summary>
    /// Set once by TargetHit. From then on, Update orbits the camera, FixedUpdate stops steering,
    /// and both collision handlers ignore further contacts.
    /// </summary>
    private bool isDestroyMe;
    public float bulletSpeed = 40;
    private float speed;
    private GameObject headHit;
    public float time = 1;
    private Quaternion bulletPreviousRotation;
    private Component[] components;
    private int totalComponents;
    /// <summary>
    /// Distance to targetEnemy below which FixedUpdate unparents the camera, so it stays behind
    /// while the bullet finishes its approach more slowly.
    /// </summary>
    public float camStopDistance;
    public GameObject player;
    public event Action OnBulletCollision_Event;
    public event Action OnBulletDestroy_Event;
    /// <summary>
    /// Stays false until OnAnimationCompleteEvent(1). Until then FixedUpdate only creeps the bullet
    /// at 0.1 units per second along local -Z.
    /// </summary>
    private bool startBulletMovement;
    private bool startBulletScale;
    public GameObject bulletMesh;
    private GameObject prefab_unscaledTimer;
    private UnscaledTimer camTimer;
    public event Action AnimationCompleteEvent;
    public GameObject bulletTailObject;
    public ParticleSystem MuzzleFlash;
    public float muzzleFlashPlaybackSpeed;
    
    private GameObject prefab_blood;
    private GameObject Controllers;

    public ParticleSystem bloodParticle;

    private Vector3 scale;

    /// <summary>
    /// The collider stays off until OnAnimationCompleteEvent(1), so the bullet cannot collide
    /// during its launch animation.
    /// </summary>
    private void Awake() {
        if (transform.GetComponent<BoxCollider>()) {
            transform.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void Start() {
        // Child order matters: child 0 is the mesh and child 1 the camera. TargetHit's child
        // destruction relies on the same ordering.
        cam = transform.GetChild(1).GetComponent<Camera>();
        // Zeroing local Y centres the camera vertically on the bullet while keeping its X offset
        // and distance.
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 0, cam.transform.localPosition.z);
        cam.nearClipPlane = 0.03f;

        bulletMesh = transform.GetChild(0).gameObject;


        prefab_unscaledTimer = GameObject.FindGameObjectWithTag("UnscaledTimer");
        camTimer = CreateUnscaledTimer(2f);

        // Disables collisions between layers 11 and 26 for the whole physics scene, not only for
        // this bullet.
        Physics.IgnoreLayerCollision(11, 26);
        speed = bulletSpeed;




        scale = transform.GetChild(0).localScale;
        // The sound and blood objects are found by exact scene name. TargetHit plays the two
        // sounds and uses the blood object as an Instantiate template.
        hitSound = GameObject.Find("bullethitsound");
        hitFleshSound = GameObject.Find("bulletfleshhitsound");

        prefab_blood = GameObject.Find("!FleshSlowImpact");
    }

    //For telling the Bullet where the controllers are located.
    public void SetControllers(GameObject controllers_) {
        Controllers = controllers_;
    }

    /// <summary>
    /// Raycast result stored by setTargetObject. Its collider, point and normal steer the bullet,
    /// aim the camera and orient the blood effect.
    /// </summary>
    private RaycastHit hit;
    void Update() {
        // Runs each rendered frame after a hit. The camera keeps facing the hit collider while the
        // bullet drifts 0.005 along local X and yaws 0.1 degrees, which moves the camera only
        // while it is still parented.
        if (isDestroyMe) {
            cam.transform.LookAt(hit.collider.transform);
            transform.Translate(0.005f, 0, 0);
            transform.Rotate(0, 0.1f, 0);
        }
    }

    void FixedUpdate() {

        if (camTimer.Toggle()) {
        }

        if (!isDestroyMe) {
            transform.GetChild(0).Rotate(0, 0, 7);
            if (GameConstants.isGamePaused || GameConstants.isGameOver) {
                // Paused or game-over freezes the bullet by zeroing its velocity on every step.
                GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(0, 0, 0));
            } else {
                if (startBulletMovement) {
                    // The new speed applies from the next step. For example, with bulletSpeed 40
                    // and far from the target, speed becomes 40 × 6.25 = 250, so a 0.02 step gives
                    // a velocity of 5 along local -Z.
                    GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(0, 0, -speed * Time.deltaTime));
                    if (Vector3.Distance(transform.position, targetEnemy.transform.position) < camStopDistance) {
                        // Detaching the camera lets it watch the final approach from where it was,
                        // while speed drops to twice bulletSpeed.
                        cam.transform.parent = null;
                        speed = bulletSpeed * 2;
                    } else {
                        speed = bulletSpeed * 6.25f;
                    }
                    bulletTailObject.SetActive(true);
                } else {
                    GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(0, 0, -0.1f));
                }
            }

            if (hit.collider != null) {
                // Aims local +Z at the hit point mirrored through the bullet, so local -Z, the
                // flight direction, faces the hit point on every step.
                transform.LookAt(2 * transform.position - hit.point);
            }
        }
    }

    public void showCamera() {
        bulletPreviousRotation = transform.rotation;
    }

    /// <summary>
    /// Also releases the player's zoom hold, drops the global timeScale to 0.05 and sets the muzzle
    /// flash playback speed. OnAnimationCompleteEvent and TargetHit read the stored hit.
    /// </summary>
    public void setTargetObject(RaycastHit hit_) {
        hit = hit_;
        targetEnemy = hit.collider.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");

        player.GetComponent<FPSPlayer>().InputComponent.zoomHold = false;

        Time.timeScale = 0.05f;
        MuzzleFlash.playbackSpeed = muzzleFlashPlaybackSpeed;
    }
    
    /// <summary>
    /// Physical contacts: anything else destroys the bullet without raising
    /// OnBulletCollision_Event, unlike OnTriggerEnter.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Bullet Collided: " + collision.collider.transform.name);

        //Check if a parent is an EnemySoldier
        if (!isDestroyMe && FindTagOfParentObject("EnemySoldier", collision.collider))
        {
            TargetHit(collision.collider); 
        }
        else if (!isDestroyMe)
        {
            Destroy(transform.gameObject);
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Bullet collides with :" + other.name);

        if (!isDestroyMe && FindTagOfParentObject("EnemySoldier", other))
        {
                    TargetHit(other);
        }
        else if (!isDestroyMe)
        {
            // Trigger contacts with non-enemy objects raise OnBulletCollision_Event before the
            // bullet is destroyed.
            if (OnBulletCollision_Event != null)
            {
                Debug.Log("OnBulletCollision");
                OnBulletCollision_Event();
            }
            Destroy(transform.gameObject);
        }
    }

    public GameObject hitSound;
    public GameObject hitFleshSound;
    EnemySoldier enemySoldier;
    public void TargetHit(Collider collider) {

        hitSound.GetComponent<AudioSource>().Play();
        hitFleshSound.GetComponent<AudioSource>().Play();

        // The hit flag plus kinematic mode stop FixedUpdate steering and physics motion, and make
        // later contacts no-ops.
        isDestroyMe = true;
        transform.GetComponent<Rigidbody>().isKinematic = true;

        if (bulletTailObject != null) {
            bulletTailObject.SetActive(false);
        }

        if (targetEnemy) {
            GetComponent<Animation>().Stop();

            camTimer.StartTimer();
            enemySoldier.Hit(1000); //Kill actual enemy soldier

            components = targetEnemy.transform.root.GetComponentsInChildren<Rigidbody>();
            totalComponents = components.Length;
            bulletMesh.SetActive(false);

            if (OnBulletCollision_Event != null)
            {
                OnBulletCollision_Event.Invoke();
            }
            // WaitForSeconds counts scaled time, so this waits 4 seconds of slowed time before
            // destroying the camera and the bullet.
            this.StartCoroutine(EnableFiring(4f));

            // Show Blood
            GameObject blood = Instantiate(prefab_blood, targetEnemy.transform.position, Quaternion.identity);
            blood.transform.LookAt(Camera.main.transform);
            // The blood ends up at the hidden mesh's position, with +Z mapped onto the raycast
            // normal. Parenting it to the hit collider makes it follow that body until its
            // 4-second destroy.
            blood.transform.position = bulletMesh.transform.position;
            //orient effect
            blood.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
            Destroy(blood, 4);
            blood.transform.parent = hit.collider.transform;
        }
        //  Destroy the third child after a delay; it is child 1 once the camera has been detached
        Destroy(transform.GetChild(cam.transform.parent == transform ? 2 : 1).gameObject, 3); 
        
        // Destroy all child mesh objects in the hierarchy
        MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshRenderers.Length; i++) {
            // Each renderer's whole GameObject is destroyed, not only the renderer component.
            Destroy(meshRenderers[i].gameObject, 3);
        }

        // Slow timescale down to 0.01, then bring it back from 0.3 to 1
        iTween.ValueTo(gameObject, iTween.Hash("from", Time.timeScale, "to", 0.01f, "time", 0.3f, "onupdate", "SetTimeScale", "ignoretimescale", true));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.3f, "to", 1, "delay", 1.4f, "time", 0.05f, "onupdate", "SetTimeScale", "ignoretimescale", true));


            // Show the headshot text
            if (enemySoldier.deathReason == EnemySoldier.EnemyDeathReason.Headshot)
            {
                // The first child of HeadshotTextObject serves as a template. The copy sits under
                // the same parent at the local origin, at three times the template's scale.
                TextMesh headshotTemplate = GameObject.Find("HeadshotTextObject").transform.GetChild(0).GetComponent<TextMesh>();
                GameObject headshotText = Instantiate(headshotTemplate.gameObject);

                headshotText.transform.parent = headshotTemplate.transform.parent;
                headshotText.transform.localScale = headshotTemplate.transform.localScale * 3;

                headshotText.transform.localPosition = Vector3.zero;

                headshotText.SetActive(true);
                

                Destroy(headshotText, 3);

                Debug.Log("Headshot text shown from Bullet.cs");
                // These tweens overlap: a shrink to 0.8 of the template over 0.2 s, a 1 s punch of
                // 10 about Z, a rise to local y 8 from 0.3 s to 2.3 s, and a fade starting at 2 s.
                // The copy is destroyed at 3 s.
                iTween.ScaleTo(headshotText, iTween.Hash("scale", headshotTemplate.transform.localScale * 0.8f, "time", 0.2f, "easetype", iTween.EaseType.easeInExpo));
                iTween.PunchRotation(headshotText, iTween.Hash("z", 10, "time", 1, "easetype", iTween.EaseType.easeInExpo));
                iTween.MoveTo(headshotText, iTween.Hash("y", 8f,"islocal", true, "delay", 0.3f ,"time", 2));
                iTween.FadeTo(headshotText, iTween.Hash("amount", 0, "delay",2f,"time", 1));
            }
            
    }

    /// <summary>
    /// Walks from the collider's transform up to the root, comparing tags with the trimmed name. On
    /// the first match it caches that object's EnemySoldier component, which is null if absent, and
    /// returns true. Example: a collider on a head bone under a root tagged EnemySoldier matches at
    /// the root.
    /// </summary>
    public bool FindTagOfParentObject(string typeName, Collider collider_)
    {
        Transform transform_ = collider_.transform;
        while (transform_ != null)
        {
            if (transform_.tag == typeName.Trim())
            {
                enemySoldier = transform_.GetComponent<EnemySoldier>();
                return true;
            }
            transform_ = transform_.parent;
        }
        return false;
    }

    /// <summary>
    /// Callback for the iTween onupdate hooks; every value it receives becomes the global
    /// timeScale.
    /// </summary>
    public void SetTimeScale(float value) {
        Time.timeScale = value;
    }

    /// <summary>
    /// State 1 starts movement, turns local -Z toward the target collider, enables the collider and
    /// fires AnimationCompleteEvent. Any other state only sets startBulletScale.
    /// </summary>
    public void OnAnimationCompleteEvent(int state) {
        if (state == 1) {
            startBulletMovement = true;
            transform.LookAt(2 * transform.position - hit.collider.transform.position);
            if (transform.GetComponent<BoxCollider>()) {
                transform.GetComponent<BoxCollider>().enabled = true;
            }

            if (AnimationCompleteEvent != null) {
                AnimationCompleteEvent();
            }
        } else {
            startBulletScale = true;
        }
    }

    public IEnumerator EnableFiring(float time) {
        yield return new WaitForSeconds(time);
        if (headHit) {
            headHit.transform.position = new Vector3(headHit.transform.position.x, headHit.transform.position.y - 1, headHit.transform.position.z);
        }
        // The camera is destroyed on its own, because FixedUpdate may have unparented it and it
        // would otherwise outlive the bullet.
        Destroy(cam.gameObject);
        Destroy(transform.gameObject);
    }

    /// <summary>
    /// Runs on every destroy path: a non-enemy hit in either collision handler, or EnableFiring
    /// after a hit.
    /// </summary>
    void OnDestroy() {
        Debug.Log("Bullet Destroyed ");
        if (OnBulletDestroy_Event != null) {
            OnBulletDestroy_Event();
            MyGameLevelManager.isLevelComplete = true;
        }
    }

    /// <summary>
    /// Clones the tagged timer object and parents it to the bullet so it is destroyed with it.
    /// Start calls this only after the template lookup.
    /// </summary>
    private UnscaledTimer CreateUnscaledTimer(float delay_) {
        GameObject timerObject = Instantiate(prefab_unscaledTimer, Vector3.zero, Quaternion.identity);
        timerObject.transform.parent = transform;
        UnscaledTimer unscaledTimer = (UnscaledTimer)timerObject.GetComponent("UnscaledTimer");
        unscaledTimer.SetTimeDuration(delay_);
        return unscaledTimer;
    }
}
