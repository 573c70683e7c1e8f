using UnityEngine;

/**
 * The dialogue book of scene B. It closes when clicked, or when it has not been used for 10 seconds.
 */
public class DialogueBookController : MonoBehaviour
{
	public static DialogueBookController Instance = null;

	private float TimeStamp;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		SetTimeStamp();
	}

	public void SetTimeStamp()
	{
		TimeStamp = Time.time;
	}

	void Update()
	{
		if (Time.time > TimeStamp + 10f)
			CloseBook();
	}

	void OnMouseUp()
	{
		CloseBook();
	}

	void CloseBook()
	{
		BSceneFlow.Instance.IsDialogueBookActive = false;
	}
}
