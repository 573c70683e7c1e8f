/*
 * Runs the A2 shop scene as one coroutine started from Start. The player clicks desk items in
 * timed windows, and each click leads to voiced lines, animator changes, achievement progress and
 * item tracking. OnClickHitBox latches the first clicked object name until SceneFlow clears
 * SelectedItem. EventAnimationEnd sets the walking-done flag that SceneFlow polls. StartTalking
 * plays one line and marks a FlowStates entry when it ends, and DoDialogueExchange chains lines
 * through the shared "Talking" entry. The flow ends by loading scene B, or scene D if the second
 * window passes with no click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A2SceneFlow : MonoBehaviour
{
	public Animator Customer;
	public Animator ShopKeeper;
	/// <summary>
	/// Name of the clicked object; it also prefixes dialogue line names, e.g. the name plus "_a".
	/// </summary>
	protected string SelectedItemString = string.Empty;
	public string SpecialSelectedItem = string.Empty;
	/// <summary>
	/// Completion flags SceneFlow waits on; only keys added in Start can read as set or be written,
	/// so SetState on any other name is ignored.
	/// </summary>
	protected Dictionary<string, bool> FlowStates = new Dictionary<string, bool>(10);
	bool AnimCustomerWalkingDone = false;
	bool AnimShopKeeperWalkingDone = false;
	bool CusTalking = false;
	bool ShopKeeperTalking = false;
	bool SelectedItem = false;
	int ItemsTalkedAbout = 0;
	public bool DoClockWalk = false;
	/// <summary>
	/// Desk position of the second clicked item; stays -1 until then and is reused unchanged in the
	/// third stage, even for a randomly picked item.
	/// </summary>
	int CustomerPositionSelected = -1;
    /// <summary>
    /// True while DoDialogueExchange runs; callers spin on it after starting an exchange.
    /// </summary>
    public bool DialogueExchangeHappening = false;
	List<DialogueEntry> DiademDialog = new List<DialogueEntry>();

	/// <summary>
	/// Maps item object names to the animator "Position" value. 2 leads to the item-talk branch,
	/// and 1 leads to the clock/ship/diadem branch that ends in scene B.
	/// </summary>
	protected Dictionary<string, int> CustomerPosition = new Dictionary<string, int>(20);

	/// <summary>
	/// 1-based index of the exchange line now playing, 0 when no exchange runs.
	/// </summary>
	int CurrentDialogueExchangeLine = 0;

    void Awake() {
        // Static handle for other scripts; whichever instance wakes last is kept.
        A2SceneFlow.Instance = this;
    }
	void Start()
	{
		FlowStates.Add("Item1Discussed", false);		// Did we finish talking about the first item selected
		FlowStates.Add("Item2Discussed", false);		// Did we finish talking about the second item selected
		FlowStates.Add("Item3Discussed", false);
		FlowStates.Add("CustReact1", false);
		FlowStates.Add("CustReact2", false);
        FlowStates.Add("FollowMe", false);
		FlowStates.Add("Talking", false);

		// Customer position, where it places the item on the desk
		CustomerPosition.Add("owl", 2);
		CustomerPosition.Add("chess", 2);
		CustomerPosition.Add("spoon", 2);
		CustomerPosition.Add("hipflask", 2);
		CustomerPosition.Add("rug", 2);
		CustomerPosition.Add("clock", 1);
		CustomerPosition.Add("ship", 1);
		CustomerPosition.Add("diadem", 1);

		// Two-line exchange, shopkeeper then customer, played on both clock/ship/diadem paths.
		DiademDialog.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "clockpaintingdiadem_b_02"));
		DiademDialog.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "clockpaintingdiadem_b_03"));
		// Started last so FlowStates, CustomerPosition and DiademDialog are filled before the flow
		// reads them.
		StartCoroutine(SceneFlow());
	}

	void Update()
	{
		if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			PauseMenu.ShowPause(!(PauseMenu.IsPaused));
	}

	public void EventAnimationEnd(string event_name)
	{
		// Several events share AnimCustomerWalkingDone, so one polling pattern in SceneFlow serves
		// the walk, clock and leave animations.
		switch (event_name)
		{
			case "CusWalkEnd":
				AnimCustomerWalkingDone = true;
				break;
			case "ShopKeeperWalkEnd":
				AnimShopKeeperWalkingDone = true;
				break;
			case "LoadSceneD":
				Application.LoadLevel("D");
				break;
			case "ClockEnd":
				AnimCustomerWalkingDone = true;
				break;
			case "CusLeave":
				AnimCustomerWalkingDone = true;
				break;
		}
	}

	public void OnClickHitBox(GameObject origin_obj)
	{
		// Only the first click counts; later clicks are dropped until SceneFlow clears
		// SelectedItem for the next stage.
		if (!SelectedItem)
		{
			SelectedItem = true;
			SelectedItemString = origin_obj.name;
		}
	}

	public void StartDialogeExchange(List<DialogueEntry> ex)
	{
		StartCoroutine(DoDialogueExchange(ex));
	}

	IEnumerator SceneFlow()
	{
        // Stage 1: waits up to 10 s for a click. A click starts the shopkeeper's "_a" line for
        // that item and ends the wait at once.
        ItemTracker.Scene = "A2";
        ItemTracker.Variation = "A";

		CameraFade.DieIn3Seconds();
		float TenSecondTimed = Time.time + 10.0f;
		while (Time.time < TenSecondTimed)
		{
			if (SelectedItem && !ShopKeeperTalking)
			{
                Debug.Log("SELECTED ITEM: " + SelectedItemString);
                ShopKeeperTalking = true;
                StartCoroutine(StartTalking(SelectedItemString + "_a", "Item1Discussed", ShopKeeper, "Talk", "TalkPause"));

                SteamAchievements.Instance.SetProgressForShop("A2", SelectedItemString +  "_A");
                ItemTracker.SetClickedItem(SelectedItemString);
                TenSecondTimed = -1f;
				break;
			}
			yield return null;
		}

		// The customer enters whether or not an item was clicked.
		Customer.SetTrigger("CEnter");

		// With a click, this waits until the first line ends. With no click the loop exits at
		// once, since nothing would set Item1Discussed.
		while (!IsStateSet("Item1Discussed") && SelectedItem)
		{
			yield return null;
		}

		// It hasn't finished talking about first item selected, just exit while loop to avoid creashes!

		SelectedItem = false;
		// Stage 2: a fresh 10 s window for a second click, where the clicked item's Position picks
		// the branch.
		TenSecondTimed = Time.time  + 10.0f;
		ShopKeeperTalking = false;
		ItemTracker.Variation = "A_WORKAROUND";

		while (Time.time < TenSecondTimed)
		{
			if (SelectedItem && !ShopKeeperTalking)
			{
				Debug.Log("SELECTED ITEM 2: " + SelectedItemString);
				ShopKeeperTalking = true;
				// Cleared here so the wait below only ends on an animation end reported after this
				// selection.
				AnimCustomerWalkingDone = false;

				// The clicked name must be one of the eight keys added in Start; the dictionary
				// indexer throws for any other.
				CustomerPositionSelected = CustomerPosition[SelectedItemString];

				Customer.SetInteger("Position", CustomerPositionSelected); 
				if (CustomerPositionSelected == 2)
				{
					StartCoroutine(StartTalking(SelectedItemString + "_a", "Item2Discussed", ShopKeeper, "Talk", "TalkPause"));
                    SteamAchievements.Instance.SetProgressForShop("A2", SelectedItemString + "_A");
                    ItemTracker.SetClickedItem(SelectedItemString);
					while (!IsStateSet("Item2Discussed"))
					{
						yield return null;
					}
                    
					// Wait for the customer to finish walking
					while (!(AnimCustomerWalkingDone)) {
						yield return null;
					}

					// The customer's reaction line, passed to DialogueController under this name
					// as written.
					StartCoroutine(StartTalking("cus_r1_*", "CustReact1", Customer, "Talk", "TalkPause"));

					while (!IsStateSet("CustReact1"))
					{
						yield return null;
					}
				}
				else
				{
					// Clock, ship or diadem: hotspots go off so no further clicks land, and this
					// branch loads scene B itself.
					DisableHotspots();

					while (!(AnimCustomerWalkingDone))
						yield return null;

					StartCoroutine(StartTalking("clockpaintingdiadem_b_01", "Item3Discussed", Customer, "Talk", "TalkPause"));

					while (!IsStateSet("Item3Discussed"))
					{
						yield return null;
					}
					ShopKeeper.SetBool("StandUp", true);
					yield return new WaitForSeconds(0.25f);
					// Cleared before the start call. DoDialogueExchange sets it true before
					// StartCoroutine returns, because a coroutine runs synchronously up to its
					// first yield, so the loop below waits out the whole exchange.
					DialogueExchangeHappening = false;

					StartCoroutine(DoDialogueExchange(DiademDialog));
                    SteamAchievements.Instance.SetProgressForShop("A2", SelectedItemString + "_B");
                    ItemTracker.SetClickedItem(SelectedItemString);
					while (DialogueExchangeHappening)
					{
						yield return null;
					}

					ShopKeeperTalking = true;

                    StartCoroutine(StartTalking("sk_followme", "FollowMe", ShopKeeper, "Talk", "TalkPause"));

                    while (!(IsStateSet("FollowMe")))
					{
						yield return null;
					}
					
                    ShopKeeperTalking = false;

					DisableHotspots();
                    // Fades to black over 1.5 s and loads B one second into the fade.
                    CameraFade.StartAlphaFade(Color.black, false, 1.5f);
                    yield return new WaitForSeconds(1.0f);
                    Application.LoadLevel("B");
				}
				break;
			}
			yield return null;
		}

        // No second item selected: the customer leaves, go to scene D
        if (!SelectedItem)
        {
            // AnimCustomerWalkingDone is cleared after the trigger and set again by
            // EventAnimationEnd, which ends the wait.
            Customer.SetTrigger("CLeave");
            AnimCustomerWalkingDone = false;
            SteamAchievements.Instance.SetProgressIgnoringCustomer("A2");

            while (!(AnimCustomerWalkingDone))
                yield return null;
            DisableHotspots();
            CameraFade.StartAlphaFade(Color.black, false, 1.5f);
            yield return new WaitForSeconds(1.0f);
            Application.LoadLevel("D");
            yield break;
        }

		// Stage 3, reached after a position-2 item: 15 s for a third click, otherwise a random
		// object tagged "Item" is used. For example, with four tagged objects Random.Range(0, 4)
		// yields 0 to 3.
		SelectedItem = false;
		TenSecondTimed = Time.time  + 15.0f;
		ShopKeeperTalking = false;
		ItemTracker.Variation = "B";
		while (Time.time < TenSecondTimed)
		{
			if (SelectedItem && !ShopKeeperTalking)
				break;
			yield return null;
		}
		if (!SelectedItem)
		{
			GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
			SelectedItemString = items[Random.Range(0, items.Length)].name;
		}
		// Clock, ship and diadem get the customer line plus the exchange; any other item gets the
		// shopkeeper's "_b" line and the customer's second reaction.
		if (SelectedItemString == "clock" || SelectedItemString == "ship" || SelectedItemString == "diadem")
		{
			StartCoroutine(StartTalking("clockpaintingdiadem_b_01", "Item3Discussed", Customer, "Talk", "TalkPause"));
			while (!IsStateSet("Item3Discussed"))
			{
				yield return null;
			}

			ShopKeeper.SetBool("StandUp", true);
			ShopKeeper.SetInteger("Position", CustomerPositionSelected);
			yield return new WaitForSeconds(0.25F);

            DialogueExchangeHappening = false;
			StartCoroutine(DoDialogueExchange(DiademDialog));
            SteamAchievements.Instance.SetProgressForShop("A2", SelectedItemString + "_B");
            ItemTracker.SetClickedItem(SelectedItemString);
			while (DialogueExchangeHappening)
			{
				yield return null;
			}

			
		} 
		else
		{
			ShopKeeper.SetBool("StandUp", true);
			ShopKeeper.SetInteger("Position", CustomerPositionSelected);

			Debug.Log("3rd Item Selected:" + SelectedItemString);
			ShopKeeperTalking = false;

            Debug.Log("Wait for 0.25 secs");
            yield return new WaitForSeconds(0.25f);
            Debug.Log("done waiting for 0.25 secs");
            StartCoroutine(StartTalking(SelectedItemString + "_b", "Item3Discussed", ShopKeeper, "Talk", "TalkPause"));
            SteamAchievements.Instance.SetProgressForShop("A2", SelectedItemString + "_B");
            ItemTracker.SetClickedItem(SelectedItemString);

            while (!IsStateSet("Item3Discussed"))
			{
				yield return null;
			}

			StartCoroutine(StartTalking("cus_r2_*", "CustReact2", Customer, "Talk", "TalkPause"));

			while (!IsStateSet("CustReact2"))
			{
				yield return null;
			}

			yield return null;
		}
        // Both branches meet here: follow-me line, hotspots off, fade, then scene B.
        ShopKeeperTalking = true;

        StartCoroutine(StartTalking("sk_followme", "FollowMe", ShopKeeper, "Talk", "TalkPause"));

        while (!(IsStateSet("FollowMe")))
        {
            yield return null;
        }

        ShopKeeperTalking = false;

        DisableHotspots();
        CameraFade.StartAlphaFade(Color.black, false, 1.5f);
        yield return new WaitForSeconds(1.0f);

        Application.LoadLevel("B");

        yield return null;
	}

	public IEnumerator DoDialogueExchange(List<DialogueEntry> dialogue_exchange)
	{
		// Set before the first yield, so callers checking right after StartCoroutine already see
		// true.
		DialogueExchangeHappening = true;
		for (int ii = 0; ii < dialogue_exchange.Count; ii++)
		{
			CurrentDialogueExchangeLine = ii + 1;

			// Reset before each line so the wait blocks until this line's StartTalking marks it. A
			// line that fails to play marks it synchronously, and the next line starts in the same
			// frame.
			this.SetState("Talking", false);

			StartCoroutine(this.StartTalking(dialogue_exchange[ii].DialogueLine, "Talking", dialogue_exchange[ii].SourceObject, dialogue_exchange[ii].TalkTag, dialogue_exchange[ii].TalkPause));

			while (this.IsStateSet("Talking") == false)
			{
				yield return null;
			}
		}
		CurrentDialogueExchangeLine = 0;
		DialogueExchangeHappening = false;
	}

	public IEnumerator StartTalking(string name, string state_to_set, Animator the_animation_object, string talk_string, string talk_pause)
	{
		// No line starts while notes are open or the game is paused.
		while (NotesDisplay.IsNotesOrPaused())
			yield return null;

		float talk_interrupt_possible = Time.time + 0.25f;

        
		// If PlayDialogue returns false, no animator or cursor change happens, but state_to_set is
		// still marked so waiting flows move on.
		if (DialogueController.Instance.PlayDialogue(name))
		{
			if (the_animation_object != null)
				the_animation_object.SetBool(talk_string, true);

			bool mouth_moving = false;
			CursorController.Instance.SetTalkingCursor(true);

			// Mouth changes are edge-triggered. talk_pause is cleared when the audio turns loud
			// enough and set when it turns quiet, once per transition rather than every frame.
			while (DialogueController.Instance.IsPlaying())
			{
				// LOUD DIALOGUE MOUTH MOVEMENT
				if (DialogueController.Instance.IsLoudEnoughForMouth() && !mouth_moving)
				{
					mouth_moving = true;
					if (the_animation_object != null)
						the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
				}
				else if (!DialogueController.Instance.IsLoudEnoughForMouth() && mouth_moving)
				{
					mouth_moving = false;
					
					if (the_animation_object != null)
						the_animation_object.GetComponent<Animator>().SetBool(talk_pause, true);
				}

				// DIALOGUE INTERRUPT IF YOU WANT
				if (Time.time > talk_interrupt_possible)
					if (Input.GetMouseButtonDown(0))
					{
						// After a click, waits 0.1 s and stops the line only if notes or pause did
						// not open meanwhile.
						yield return new WaitForSeconds(0.1f);
						
						if (!NotesDisplay.IsNotesOrPaused())
						{
							DialogueController.Instance.StopPlaying();
							break;
						}
					}

				yield return null;
			}

			CursorController.Instance.SetTalkingCursor(false);

			// Both bools are cleared so the next line on this animator starts with them false.
			if (the_animation_object != null)
			{
				the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
				the_animation_object.GetComponent<Animator>().SetBool(talk_string, false);
			}
		}

		// A null or empty state_to_set plays the line without marking anything.
		if (string.IsNullOrEmpty(state_to_set) == false)
			SetState(state_to_set, true);

		yield return null;
	}

	public bool IsStateSet(string statename)
	{
		// Unknown names read as not set.
		if (FlowStates.ContainsKey(statename) && (FlowStates[statename] == true))
			return true;
		return false;
	}

	public void SetState(string statename, bool is_set)
	{
		if (FlowStates.ContainsKey(statename))
			FlowStates[statename] = is_set;

	}

	public void DisableHotspots()
	{
		// GameObject.Find only returns active objects, so once HitBoxes is deactivated later calls
		// find nothing and do nothing.
		GameObject hitboxes = GameObject.Find("HitBoxes");
		if (hitboxes != null)
			hitboxes.SetActive(false);
	}

	public void DisableHotPoint(string name)
	{
		GameObject hitboxes = GameObject.Find("HitBoxes");
		if (hitboxes != null)
		{
			// Deactivates one named child of HitBoxes, leaving the others clickable.
			Transform hitbox_point = hitboxes.transform.FindChild(name);
			if (hitbox_point != null)
				hitbox_point.gameObject.SetActive(false);
		}
	}

    public static A2SceneFlow Instance;
}
