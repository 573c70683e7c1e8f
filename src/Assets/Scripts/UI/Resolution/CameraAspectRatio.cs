using UnityEngine;

/**
 * On the main camera: fits the game's 16:9 picture (1920x1080) into the screen, letterboxed or pillarboxed.
 */
public class CameraAspectRatio : MonoBehaviour
{
	public static CameraAspectRatio Instance = null;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetCameraRatio();
	}

	public void SetCameraRatio()
	{
		float scale = ((float)Screen.width / Screen.height) / (1920f / 1080f);
		if (scale < 1)
			GetComponent<Camera>().rect = new Rect(0, (1 - scale) / 2, 1, scale);
		else
			GetComponent<Camera>().rect = new Rect((1 - 1 / scale) / 2, 0, 1 / scale, 1);
	}
}
