using UnityEngine;

#region
/**
 * This button returns to playing the game
 **/
#endregion
public class PauseResume : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseEnter()
	{
		CursorController.Instance.SetHandCursor();
	}
	
	void OnMouseExit()
	{
		CursorController.Instance.SetNormalCursor();
	}
	

	void OnMouseUp()
	{
		// Cursor reset here too, so the hand cursor from OnMouseEnter does not linger once the
		// menu hides.
		CursorController.Instance.SetNormalCursor();
			PauseMenu.ShowPause(false);
	}
}
