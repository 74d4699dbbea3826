/*
 * Counts down the current level's limit from TimeForLevels, indexed by the saved one-based
 * LevelNo, and shows it as minutes:seconds until time runs out or StopTimer marks the level
 * complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimeManager : MonoBehaviour
{
	public Text timer;
	public bool IsLevelComplete = false;
	public bool isTimeUp = false;
	public int[] TimeForLevels;

	void OnEnable()
    {
        isTimeUp = false;
		IsLevelComplete = false;
	}
	void Start () 
	{
	}
	void Update ()
	{
		if (!isTimeUp && !IsLevelComplete) 
		{
			TimeManager ();
		}
	}
	public void TimeManager()
	{
		// Three seconds are added to the limit. For example, a limit of 120 at 10 s after load
		// gives 113, which shows as 1:53.
		float t = TimeForLevels [PlayerPrefs.GetInt ("LevelNo") - 1] - Time.timeSinceLevelLoad + 3;

		if (t > 0) 
		{
			int min = (int)(Mathf.Floor (t / 60));  // calculating the minutes from the total time 
			int sec = (int)t % 60;					// calculating the seconds from the total time
			string minutesSeconds = min + ":" + sec;
			timer.text = minutesSeconds;
		}

		else 
		{
			timer.text = "00:00";
			isTimeUp = true;
		}
	}
	public void StopTimer()
	{
		IsLevelComplete = true;
	}
}
