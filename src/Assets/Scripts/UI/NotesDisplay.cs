using UnityEngine;
#region
/**
 * This controls all the box objects in the gameObject `Notes` - i.e. the background box and the individual notes
 **/
#endregion
public class NotesDisplay : MonoBehaviour
{
	public Transform SceneRoot;

	// All Tips that are displayed per level
	public GameObject[] TipScenes;
	private Transform Note1;
	private Transform Note2;
	private Transform Note3;


	// Use this for initialization
	void Start ()
	{
	
	}

	//Make sure only the Tips for the level show up. Also show only the first tip
	void Awake()
	{
		string loaded_level = Application.loadedLevelName;
		GameObject level_notes=null;
		for (int k=0; k<TipScenes.Length; k++) {
			// Matches "Tip_" plus the scene name; with duplicates the last one wins.
			if (TipScenes [k].name == "Tip_"+loaded_level) {
				level_notes=TipScenes[k];
			}
		}

		if (level_notes!=null)
		{
			// Only children named "0", "1" and "2" are used; the first starts visible.
			foreach (Transform note in level_notes.transform) {
				Debug.Log("cycling through: "+note.name);
				if (note.name=="0")
					Note1=note;
				else if (note.name=="1")
					Note2=note;
				else if (note.name=="2")
					Note3=note;
			}
			if (Note1!=null) Note1.gameObject.SetActive(true);
			if (Note2!=null) Note2.gameObject.SetActive(false);
			if (Note3!=null) Note3.gameObject.SetActive(false);
		}

		// Every SceneRoot child is hidden first, then the level's tips are re-enabled; without a
		// match all stay hidden.
		foreach (Transform childroot in SceneRoot)
			childroot.gameObject.SetActive(false);

		if (level_notes!=null)
			level_notes.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/*
	 * If you click on the note, a card inside will be displayed (The next note). Hopefully puzzles will help people and
	 * they won't ask around for solving them.
	 */
	void OnMouseUp()
	{
		// Checked before Note2 so one click reveals one note: the first click shows Note2, the
		// next Note3.
		if (Note2!=null && Note3!=null && Note2.gameObject.activeSelf && !Note3.gameObject.activeSelf)
		{
			Note3.gameObject.SetActive(true);
		}
		if (Note2!=null && !Note2.gameObject.activeSelf)
		{
			Note2.gameObject.SetActive(true);
		}
	}

	/*
	 * if the note is currently displayed, .. don't do things until the note is cancelled
	 */
	public static bool IsNotesOrPaused()
	{
		if (PauseMenu.IsPaused) return true;
		if (GameObject.Find ("Notes") != null) return true;
		return false;
	}

	/*
	 * turn off when ESC is pressed
	 */
	public static void TurnOffNotes(){
		// HitBoxes comes back even when no Notes object is active; timeScale resets only when one
		// is.
		NotesCheck.HitBoxes.SetActive (true);
		GameObject go = GameObject.Find("Notes");
		if(go!=null){
			go.SetActive(false);
			Time.timeScale=1;
		}
	}
}
