using UnityEngine;

public class PlaySoundsAccordingToLevel : MonoBehaviour 
{

	int currentLevel;

	public AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		currentLevel = PlayerPrefs.GetInt ("LevelNo");	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// play horrible Scream
		if (currentLevel >= 0 && currentLevel <= 3
			|| currentLevel >= 6 && currentLevel <= 9) {
			audio.Play ();
			currentLevel = 100;
		}
	}
}
