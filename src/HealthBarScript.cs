/*
 * Scales a health bar's fill to the parent car's current health divided by the health it had at
 * Start, and hides the bar once that ratio reaches zero. Only a parent with CarHealth marks the
 * bar as Enemy and feeds it values.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour {

	[HideInInspector]
	public Transform lookAtTarget;

	[Tooltip ("Check this if you want Health Bar to lookAt some Target, most prefrebaly Main Camera")]
	public bool useLookAtFeature;


	public GameObject emptyBar, fillBar;

	public string PlacedOn;
	private GameObject parent;

	private float maxHealth, currentHealth;
    private float barScaleX;
    public float speed;

	private Vector3 barScale;
    public string RemainingHealth;

	// Use this for initialization
	void Start () {
		barScale = fillBar.transform.localScale;
		parent = transform.parent.gameObject;

		if (transform.parent.GetComponent<CarHealth>() != null)
		{
			PlacedOn = "Enemy";
		}


		if (PlacedOn == "Enemy"){
			maxHealth = parent.GetComponent<CarHealth>().carHealth;
		}

	}

    // Update is called once per frame
    void Update () {
		
		if (PlacedOn == "Enemy") {
            
            currentHealth = parent.GetComponent<CarHealth>().carHealth;
		
		}


        // With maxHealth at 0 the division is skipped and the last ratio is kept. For example, 15
        // of 20 gives 0.75 and a RemainingHealth of "75%".
        if (maxHealth != 0)
        {
            barScaleX = currentHealth / maxHealth;
        }

		barScale.x = barScaleX;

        RemainingHealth = (barScaleX*100) + "%";


        if ((barScaleX * 100) <= 0)
        {
            this.gameObject.SetActive(false);
        }

		fillBar.transform.localScale = barScale;

		if (useLookAtFeature) {
			this.transform.LookAt (lookAtTarget);
		}
    }
}
