/*
 * Keeps SFXBackground across scene loads, shows hover cursors, and on release marks the game
 * completed and reloads Main.
 */
using UnityEngine;

public class Menu2Entry : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		DontDestroyOnLoad(GameObject.Find("SFXBackground"));
	}

	void OnMouseEnter()
	{
		CursorController.Instance.SetHoverCursor();
	}
	
	void OnMouseExit()
	{
		CursorController.Instance.SetNormalCursor();
	}
	
	void OnMouseUp()
	{
		// simple
		PlayerPrefs.SetInt("HasGameCompleted", 1);
		// Reloading Main lets BuildMenu see HasGameCompleted set to 1 and show only SpecialEntry.
		Application.LoadLevel("Main");
	}
}
