using UnityEngine;
using System.Collections;

#region
/**
 * Takes care of the countdown when you want to keep your resolution. Also Countdown timer is edittable from the
 * prefab in the editor. Wouldn't recommend having a long countdown, but fun to play around with
 **/
#endregion
public class ResKeeperChecker : MonoBehaviour
{

	// starts up Resolution application after 15 seconds with Countdown = 15
	// Can be changed in the editor
	public int Countdown = 15;

	// visual representation
	public Sprite[] Numbers;
	public SpriteRenderer SpriteTimer1;
	public SpriteRenderer SpriteTimer2;

	// allows us to stop the coroutine.
	private bool BreakCountdown;
	private IEnumerator CountdownOngoing;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	/// <summary>
	/// Runs on each enable, so reopening the checker starts a fresh countdown.
	/// </summary>
	void OnEnable()
	{
		StartCountdown(Countdown);
	}
	
	/// <summary>
	/// Sets the number to be displayed
	/// </summary>
	/// <param name="number">Number.</param>
	private void SetSpriteTimer(int number)
	{
		int first_number = 0;
		int second_number = 0;

		// Two digits: 15 shows 1 and 5, 7 shows 0 and 7; above 99 the first index reaches 10.
		if (number >= 10) {
			first_number = Mathf.FloorToInt(number / 10);
		}
		second_number = number % 10;
		SpriteTimer1.sprite = Numbers [first_number];
		SpriteTimer2.sprite = Numbers [second_number];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Takes the user input and initiates everything
	/// </summary>
	/// <param name="number">Number of seconds to be counted down</param>
	private void StartCountdown(int number)
	{		
		if (CameraAspectRatio.Instance != null)
		{
			CameraAspectRatio.Instance.SetCameraRatio();
		}
		CountdownOngoing = CountdownRoutine(number);
		StartCoroutine(CountdownOngoing);
	}


	/// <summary>
	/// Couintdown coroutine.
	/// basically falls back to the previously used resolution
	/// </summary>
	/// <returns>The routine.</returns>
	/// <param name="number">Number.</param>
	private IEnumerator CountdownRoutine(int number)
	{
		BreakCountdown = false;
		int countdown_cur = 0;
		// Shows number down to 1, one second each; 0 is never displayed.
		while (countdown_cur < number) {
			SetSpriteTimer(number-countdown_cur);
			yield return new WaitForSeconds(1f);
			if (BreakCountdown)
		        break;
			countdown_cur++;
		}
		// Timeout path: the same reset sequence the Cancel button runs.
		ResManager.Instance.ResetResolution();
		yield return new WaitForSeconds(0.15f);
		CameraAspectRatio.Instance.SetCameraRatio();
		yield return new WaitForSeconds(0.15f);
		ResManager.Instance.SetResolutionSelector(true);
		ResManager.Instance.SetResolutionKeeperChecker(false);
		
	}

	/// <summary>
	/// Determines whether you like the current resolution 
	/// </summary>
	public void StopCountdown()
	{
		// Null until the first enable, so stopping before then does nothing.
		if (CountdownOngoing != null)
		{
			BreakCountdown = true;
			// Stopping mid-wait means the reset after the loop never runs; Keep and Cancel rely on
			// that.
			StopCoroutine(CountdownOngoing);
		}
	}
}
