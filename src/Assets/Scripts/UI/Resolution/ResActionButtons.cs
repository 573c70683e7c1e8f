using UnityEngine;
using System.Collections;

/**
 * This handles the ResActionButtos: basically what happens if you select either an action from the 
 * ResolutionSelector or the KeeperChecker
 */
public class ResActionButtons : MonoBehaviour
{
	// set this in the prefab: if you want to apply/cancel a resolution, or keep it
	public ResActionType ResAction;    
	
	private ResKeeperChecker ResKeeperCheckerManager;
	
	void Start()
	{
		// Must match the scene object's name exactly; Cancel and Keep need the manager found here.
		GameObject go = GameObject.Find ("ResoluionKeeperChecker");
		if (go != null)
		{
			ResKeeperCheckerManager = go.GetComponent<ResKeeperChecker>();
		}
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
	
	/// <summary>
	/// Resolutions the resetter. basically for resetting the game to the default resolution.
	/// </summary>
	/// <returns>The resetter.</returns>
	IEnumerator ResoultionResetter()
	{
		// The waits put the resolution reset, the camera ratio update and the panel swap on later
		// frames, one after another.
		yield return new WaitForSeconds(0.15f);
		ResManager.Instance.ResetResolution();
		yield return new WaitForSeconds(0.15f);
		CameraAspectRatio.Instance.SetCameraRatio();
		yield return new WaitForSeconds(0.15f);
		ResManager.Instance.SetResolutionKeeperChecker(false);
		ResManager.Instance.SetResolutionSelector(true);
	}
	
	void OnMouseUp()
	{
		if (ResAction == ResActionType.CANCEL_BUTTON)
		{
			// Countdown stopped first so its own timeout reset does not run as well.
			ResKeeperCheckerManager.StopCountdown();
			StartCoroutine(ResoultionResetter());
		} 
		else if (ResAction == ResActionType.APPLY_BUTTON)
		{
			ResManager.Instance.SetResolution();
			ResManager.Instance.SetResolutionSelector(false);
			// Enabling the keeper checker starts its countdown through its OnEnable.
			ResManager.Instance.SetResolutionKeeperChecker(true);
		}
		else if (ResAction == ResActionType.KEEP_BUTTON)
		{
			ResKeeperCheckerManager.StopCountdown();
			ResManager.Instance.SetResolutionKeeperChecker(false);
			ResManager.Instance.SetResolutionSelector(true);
		}
	}
}
