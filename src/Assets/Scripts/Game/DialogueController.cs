using UnityEngine;

/**
 * Plays the dialogue lines from Resources/Dialogue on this object's AudioSource.
 */
public class DialogueController : MonoBehaviour
{
	public static DialogueController Instance = null;

	// how loud the line must be for the mouth to move
	public float MouthThreshold = 0.05f;
	private float[] Samples = new float[256];

	void Awake()
	{
		Instance = this;
	}

	// A '*' in the name stands for the item clicked last
	public bool PlayDialogue(string name)
	{
		AudioClip clip = (AudioClip)Resources.Load("Dialogue/" + name.Replace("*", ItemTracker.ClickedItem), typeof(AudioClip));
		if (clip == null)
			return false;
		audio.clip = clip;
		audio.Play();
		return true;
	}

	public bool IsPlaying()
	{
		return audio.isPlaying;
	}

	public void StopPlaying()
	{
		audio.Stop();
	}

	public bool IsLoudEnoughForMouth()
	{
		audio.GetOutputData(Samples, 0);
		foreach (float sample in Samples)
			if (Mathf.Abs(sample) >= MouthThreshold)
				return true;
		return false;
	}
}
