using UnityEngine;

#region
/**
 * This controls what happens if you pause the game (mouse click on "p" or "esc").
 */
#endregion
public class NotesPauseButton : MonoBehaviour {
	/// <summary>
	/// One script for two buttons: true toggles the pause menu, false toggles the notes.
	/// </summary>
	public bool IsPauseMenu;
	public GameObject NotesObject;
	// Use this for initialization
	void Awake () {
	    
	}
	
	void Start () {
		
	}

	void Update(){
	}

	private void TurnOffNotes(){
		NotesCheck.HitBoxes.SetActive (true);
		NotesObject.SetActive(false);
		PauseMenu.SetTimeActive(true);
	}
	private void TurnOnNotes(){
		NotesCheck.HitBoxes.SetActive (false);
		NotesObject.SetActive(true);
		PauseMenu.SetTimeActive(false);
	}
	
	void OnMouseUp()
	{
		if (IsPauseMenu)
		{
			// Opening either the pause menu or the notes here first closes the other.
			if (NotesObject.activeSelf){
				TurnOffNotes ();
			} 
			PauseMenu.ShowPause(!PauseMenu.IsPaused);
		}
		else if (NotesObject.activeSelf){		// disable blackboard again
			TurnOffNotes ();
		} else {
			if(PauseMenu.IsPaused)
			{
				PauseMenu.ShowPause(false);
			}
			TurnOnNotes ();
		}
	}
}
