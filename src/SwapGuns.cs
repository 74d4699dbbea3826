/*
 * Toggles the swap button between the sniper and rifle sprites and stores the matching
 * SelectedGunType.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapGuns : MonoBehaviour {

	public Sprite sniper, rifle;

	public Button swap_button;

	public void SwapGunType () {
		if (swap_button.GetComponent<Image> ().sprite == sniper) {
			PlayerPrefs.SetInt ("SelectedGunType", 1);
			swap_button.GetComponent<Image> ().sprite = rifle;
		} else {
			PlayerPrefs.SetInt ("SelectedGunType", 2);
			swap_button.GetComponent<Image> ().sprite = sniper;
		}
		// Disabling and then enabling makes Unity call the component's OnDisable and OnEnable, if
		// it defines them.
		GetComponent<SetSelectedGunsType> ().enabled = false;
		GetComponent<SetSelectedGunsType> ().enabled = true;
	}
}
