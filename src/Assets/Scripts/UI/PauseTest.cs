using UnityEngine;

public class PauseTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Toggles pause on Escape release, same as the main menu's Update.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			PauseMenu.ShowPause(!PauseMenu.IsPaused);
		}
	}
}
