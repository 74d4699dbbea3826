/*
 * Each frame shows the listed UI elements while the pause button is interactable and hides them
 * while it is not, so they follow its state.
 */
using UnityEngine;

using UnityEngine.UI;


public class PauseHandler : MonoBehaviour {

	public Button pause_Button;

	public GameObject[] ui_Elements;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(!pause_Button.GetComponent<Button>().interactable)
        {
			foreach(GameObject e in ui_Elements)
            {
				e.SetActive (false);
			}
		}
		else if (pause_Button.GetComponent<Button>().interactable)
        {
			foreach(GameObject e in ui_Elements)
            {
				e.SetActive (true);
			}
		}
	}
}
