/*
 * Three seconds after Start, a coroutine turns off the HUD camera and the first-person object and
 * hides the spawned crosshair. It then shows the gameplay images, text and button among this
 * object's first five children and enables LevelTimeManager on the game object.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class HideFPSControls : MonoBehaviour {

    public GameObject game;
    public GameObject hudCamera;
    public GameObject FPSMainObject;
    /// <summary>
    /// Static, so it is shared by all instances; it stays null until the coroutine has found it.
    /// </summary>
    public static GameObject crossHair;

	void Start () {
        StartCoroutine(HideLoadingScreen());
	}
    void Update(){

    }

	IEnumerator HideLoadingScreen()    {
		yield return new WaitForSeconds(3);
        hudCamera.SetActive(false);
        FPSMainObject.SetActive(false);
        crossHair = GameObject.Find("Crosshair(Clone)").gameObject;
        crossHair.SetActive(false);
        transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(1).gameObject.GetComponent<Image>().enabled = false;
        transform.GetChild(2).gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(3).gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        transform.GetChild(4).gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(4).gameObject.GetComponent<Button>().enabled = true;
        game.GetComponent<LevelTimeManager>().enabled = true;
	}


}
