using UnityEngine;

#region
/**
 * This class has a bunch of cursor prefabs that you can use whenever you need a specific cursor type.
 * The resolution is taken from whatever size I imported them, shouldn't be a problem between levels:
 *  either they're all the same size or they're just set it the settings
 **/
#endregion
public class CursorController : MonoBehaviour {

	public Texture2D NormalCursor;
	public Vector2 NormalCursorHotspot;

	public Texture2D HoverCursor;
	public Vector2 HoverCursorHotspot;

	public Texture2D BusyCursor;
	public Vector2 BusyCursorCursorHotspot;

	public Texture2D HoverCursorRed;
	public Vector2 HoverCursorRedHotspot;
	public Texture2D HoverCursorGreen;
	public Vector2 HoverCursorGreenHotspot;

	public Texture2D TalkCursor;
	public Vector2 TalkCursorHotspot;

	public Texture2D HandCursor;
	public Vector2 HandCursorHotspot;

	public static CursorController Instance;

	void Awake()
	{
		// The last controller to wake wins; every caller goes through this static.
		Instance = this;
	}
	
	public void Start()
	{
		// Goes through Instance, so it sets the newest controller's cursor, not necessarily this
		// one's.
		Instance.SetNormalCursor();
	}

	public void SetHoverCursor()
	{
		Cursor.SetCursor(HoverCursor, HoverCursorHotspot, CursorMode.Auto);
	}

	public void SetHoverCursorSpecial(bool already_used)
	{
		// Only the red texture is checked; without it both states fall back to the hover cursor.
		if (HoverCursorRed == null) {
			SetHoverCursor();
			return;
		}
		if (already_used)
		{
			Cursor.SetCursor(HoverCursorRed, HoverCursorRedHotspot, CursorMode.Auto);
		} else {
			Cursor.SetCursor(HoverCursorGreen, HoverCursorGreenHotspot, CursorMode.Auto);
		}
	}

	public void SetNormalCursor()
	{
		Cursor.SetCursor(NormalCursor, NormalCursorHotspot, CursorMode.Auto);
	}

	public void SetBusyCursor()
	{
		Cursor.SetCursor(BusyCursor, BusyCursorCursorHotspot, CursorMode.Auto);
	}
	
	/// <summary>
	/// for almost-unused special cursors.
	/// </summary>
	/// <param name="t">If set to <c>true</c> then active.</param>
	public void SetTalkingCursor(bool t)
	{
		// Unity's null check: with no talk texture the call does nothing, even for false.
		if (TalkCursor)
		{
			if (t)
				Cursor.SetCursor(TalkCursor, TalkCursorHotspot, CursorMode.Auto);
			else 
				SetNormalCursor();
		}
	}

	public void SetHandCursor()
	{
		// Falls back to hover when no hand texture is set.
		if (HandCursor != null)
		{
			Cursor.SetCursor(HandCursor, HandCursorHotspot, CursorMode.Auto);			
		}
		else 
		{
			SetHoverCursor();
		}
	}
}
