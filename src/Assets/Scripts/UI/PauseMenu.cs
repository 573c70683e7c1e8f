using UnityEngine;

#region
/**
 * The pause menu
 **/
#endregion
public class PauseMenu : MonoBehaviour {

	public GameObject ResumeButton;
	public GameObject QuitButton;

	public static bool IsPaused;

	public static bool WasSFXActive;

	public static GameObject HitBoxes;


	public static PauseMenu Instance = null;
	
	/// <summary>
	/// switching time
	/// </summary>
	/// <param name="active">If set to <c>true</c> then active.</param>
	public static void SetTimeActive(bool active)
	{
		if (!active)
		{
			// bad ass. Should work in one call, but hit us so hard we will never forget it again.
			// Hochleistung. Or Weicheleistung.
			// Not sure how I managed to distribute time flow information in a couple of steps. 
			Time.timeScale=0;

			if (DialogueController.Instance != null)
				DialogueController.Instance.StopPlaying();
			if (SFXController.Instance != null) {
				if (SFXController.Instance.IsPlaying() && SFXController.Instance.audio.loop)
					WasSFXActive = true;
				SFXController.Instance.StopPlaying ();
			}
		}
		else
		{
			Time.timeScale=1;
			if (SFXController.Instance != null && WasSFXActive && SFXController.Instance.audio.loop) {
				SFXController.Instance.audio.Play ();
			}
			WasSFXActive = false;
		}
	}

	/// <summary>
	/// To Show and hide the pause menu
	/// </summary>
	/// <param name="show">If set to <c>true</c> then show.</param>
	public static void ShowPause(bool show)
	{

		NotesDisplay.TurnOffNotes ();
		if (show && IsPaused == false)
		{
			GameObject go=(GameObject)Instantiate(Resources.Load("Prefabs/PauseMenu"));
			go.name="PauseMenu";
			SetTimeActive(false);
			NotesCheck.HitBoxes.SetActive (false);
		}
		else if (!show)
		{
			Destroy(GameObject.Find("PauseMenu"));
			SetTimeActive(true);
			NotesCheck.HitBoxes.SetActive (true);
		}

		IsPaused=show;
	}

	// Use this for initialization
	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the buttons.
	/// </summary>
	/// <param name="active">If set to <c>true</c> then active.</param>
	public void ShowButtons(bool active)
	{
		ResumeButton.SetActive(active);
		QuitButton.SetActive(active);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
