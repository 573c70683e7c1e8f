using UnityEngine;

public class NotesResume : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
	}

	void OnMouseUp()
	{
		// Closes notes through the static helper, which finds "Notes" by name.
		NotesDisplay.TurnOffNotes();
	}
}
