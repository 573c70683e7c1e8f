using UnityEngine;

#region
/**
 * The notes button that is available in every scene (Especially A1, A2, B, C and D)
 **/
#endregion
public class NotesCheck : MonoBehaviour {
	public GameObject NotesButton;
	public static GameObject HitBoxes;
	void Awake(){
		// Keeps the static HitBoxes from being null for the notes buttons; each scene's Awake
		// repoints it.
		HitBoxes = GameObject.Find("HitBoxes");
		if(HitBoxes == null){
			HitBoxes = new GameObject();
			HitBoxes.name = "HitBoxes";
		}
		if(Application.loadedLevelName == "A1" || Application.loadedLevelName == "A2" ||
			Application.loadedLevelName == "D" || Application.loadedLevelName == "B" ||
			Application.loadedLevelName == "HintMenu") {
			NotesButton.SetActive (true);
		}
	}
}
