using UnityEngine;

/**
 * A full-screen overlay of one colour, drawn by its own object and kept across level loads.
 * Fade out goes from clear to the colour, fade in from the colour to clear; a finished fade in removes the overlay.
 */
public class CameraFade : MonoBehaviour
{
	public static CameraFade Instance = null;

	public Color FadeColor;
	public bool IsFadeIn;
	public float FadeStart;
	public float FadeDuration;
	public float Alpha;
	private Texture2D FadeTexture;

	void Awake()
	{
		Instance = this;
		FadeTexture = new Texture2D(1, 1);
		FadeTexture.SetPixel(0, 0, Color.white);
		FadeTexture.Apply();
		DontDestroyOnLoad(gameObject);
	}

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration)
	{
		StartAlphaFade(color, isFadeIn, duration, 0f);
	}

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay)
	{
		if (Instance == null)
			new GameObject("CameraFade").AddComponent<CameraFade>();
		Instance.FadeColor = color;
		Instance.IsFadeIn = isFadeIn;
		Instance.FadeStart = Time.time + delay;
		Instance.FadeDuration = duration;
		Instance.UpdateAlpha();
	}

	void UpdateAlpha()
	{
		float t = FadeDuration > 0 ? Mathf.Clamp01((Time.time - FadeStart) / FadeDuration) : (Time.time < FadeStart ? 0 : 1);
		Alpha = IsFadeIn ? 1 - t : t;
	}

	void OnGUI()
	{
		UpdateAlpha();
		GUI.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, Alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		if (IsFadeIn && Alpha <= 0)
			Die();
	}

	public static void Die()
	{
		if (Instance != null)
			Destroy(Instance.gameObject);
	}

	public static void DieIn3Seconds()
	{
		if (Instance != null)
			Destroy(Instance.gameObject, 3f);
	}
}
