using UnityEngine;

public class MenuSlider : MonoBehaviour
{

	public float Value;
	protected float old_value;

	/// <summary>
	/// Setting name to be stored in player prefs
	/// </summary>
	public string SettingName;

	public GUISkin mySkin;

	// Use this for initialization
	void Start()
	{
		// Starts from the live listener volume, not from the pref under SettingName.
		Value=AudioListener.volume;
		old_value=Value;
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	[ExecuteInEditMode]
	void OnGUI()
	{
		GUI.skin=mySkin;

		Vector3 pt=Camera.main.WorldToScreenPoint(transform.position);
		int width=200;
		if (Screen.width<=600)
			width=Screen.width/4;
		// Screen y is flipped because GUI rects grow downward; width is 200, or a quarter of the
		// screen at 600 px or less.
		Value=GUI.HorizontalSlider(new Rect(pt.x, Screen.height-pt.y, width, 15), Value, 0, 1);
		// Saves whenever the value differs from the one read in Start.
		if (Value!=old_value)
		{
			PlayerPrefs.SetFloat(SettingName, Value);
			AudioListener.volume=Value;
		}
	}
}
