using UnityEngine;

public class MenuEntry : MonoBehaviour
{
	public GameObject Notifier;
	public string Message;
	/// <summary>
	/// Latches on the first click made while unpaused; this class never clears it, so each entry
	/// sends OnEntryClick once.
	/// </summary>
	bool triggered;

	void OnMouseEnter()
	{
		CursorController.Instance.SetHandCursor();
	}
	
	void OnMouseExit()
	{
		CursorController.Instance.SetNormalCursor();
	}
	
	void OnMouseUp()
	{
		// check whether we're also pausing. Might be cool to be able to pause/unpause, but so far I feel 
		// a bad bug creeping willing me to die a horrible death when I think about how to handle that.
		if (!PauseMenu.IsPaused && triggered==false)
		{
			// Notify the parent which entry was hit
			transform.parent.parent.SendMessage("OnEntryClick", Message, SendMessageOptions.DontRequireReceiver);
			triggered=true;
		}
	}
}
