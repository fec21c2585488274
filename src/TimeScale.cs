using UnityEngine;

public class TimeScale : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Starts paused; the keys below then change the scale.
		Time.timeScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Comma))
		{
			// From the paused start, either key gives 0.001, because the clamp lifts 0.
			Time.timeScale = Mathf.Clamp(Time.timeScale/2, 0.001F, 1);
		}
		else if(Input.GetKeyDown(KeyCode.Period))
		{
			Time.timeScale = Mathf.Clamp(Time.timeScale*2,0.001F,1);
		}
	}
}
