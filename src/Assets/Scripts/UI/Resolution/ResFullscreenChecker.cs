/*
 * A toggle that shows FullscreenSprite when fullscreen is chosen and passes each choice to
 * ResManager as the pre-selected fullscreen flag; it syncs to Screen.fullScreen whenever enabled.
 */
using UnityEngine;

public class ResFullscreenChecker : MonoBehaviour
{
	public Sprite FullscreenSprite;
	[HideInInspector]
	public bool IsFullscreen;
	void OnEnable(){
		SetFullscreenOption(Screen.fullScreen);
	}

	public void SetFullscreenOption(bool wants_fullscreen)
	{
		if (wants_fullscreen)
		{
			GetComponent<SpriteRenderer>().sprite = FullscreenSprite;
			IsFullscreen = true;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = null;
			IsFullscreen = false;
		}
		// OnEnable can run before ResManager.Start sets Instance, so Instance may still be null
		// here.
		if(ResManager.Instance!=null)
			ResManager.Instance.PreSelectFullscreen(IsFullscreen);
	}
	// Update is called once per frame
	void Update ()
	{	
		
	}
	
	void OnMouseOver()
	{
		CursorController.Instance.SetHandCursor();
	}
	
	void OnMouseExit()
	{
		CursorController.Instance.SetNormalCursor();
	}
	
	void OnMouseUp()
	{
		SetFullscreenOption(!IsFullscreen);
	}
}
