using UnityEngine;

/**
 * Plays the sound effects from Resources/SFX on this object's AudioSource.
 */
public class SFXController : MonoBehaviour
{
	public static SFXController Instance = null;

	void Awake()
	{
		Instance = this;
	}

	public void PlaySFX(string name, bool loop, float volume)
	{
		audio.clip = (AudioClip)Resources.Load("SFX/" + name, typeof(AudioClip));
		audio.loop = loop;
		audio.volume = volume;
		audio.Play();
	}

	public bool IsPlaying()
	{
		return audio.isPlaying;
	}

	public void StopPlaying()
	{
		audio.Stop();
	}
}
