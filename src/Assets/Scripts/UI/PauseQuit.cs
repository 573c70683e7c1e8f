using UnityEngine;

#region
/**
 * This button quits the whole game
 **/
#endregion
public class PauseQuit : MonoBehaviour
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
		// Ignored when running inside the Unity editor; only a built player quits.
		Application.Quit();
	}
}
