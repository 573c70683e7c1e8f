/*
 * Runs the B scene. The customer walks in and one of four intro exchanges plays in rotation. The
 * player then clicks up to three items for the customer to discuss, after which he walks to the
 * desk, an optional segue plays and Mil opens the dialogue book. SceneFlow polls flags set by
 * EventAnimationEnd, OnClickHitBox and StartTalking, plus the public IsDialogueBookActive and
 * DoClockWalk, which it only waits on or reads. When the book closes it loads A1_ENDING, first
 * playing the unskippable "D_Clock_Murder" line if DoClockWalk is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BSceneFlow : MonoBehaviour
{
	public static BSceneFlow Instance = null;

	public Animator Customer;
	public Animator Mil;

	protected string SelectedItemString = string.Empty;
	public string SpecialSelectedItem = string.Empty;
	protected Dictionary<string, bool> FlowStates = new Dictionary<string, bool>(10);

	bool AnimCustomerWalkingDone = false;
	bool SelectedItem = false;
	/// <summary>
	/// Count of items discussed. Reaching 3 ends the item stage, and special items force it to 3.
	/// </summary>
	int ItemsTalkedAbout = 0;
	bool CusTalking = false;
	public GameObject DialogueBook;
	public bool IsDialogueBookActive = false;
	/// <summary>
	/// Read once, after the book closes, to choose the clock ending.
	/// </summary>
	public bool DoClockWalk = false;
    public bool DialogueExchangeHappening = false;
    /// <summary>
    /// Static so they can be read without the instance; set by the "CigScratchEnd" event and
    /// MIL_PlayCigCoroutine.
    /// </summary>
    public static bool AnimCigScratchEnd = false;
    public static bool IsMilScratching = false;

    /// <summary>
    /// Filled in Start with four intro exchanges and two segues, indexed by IntroDialogueSelected
    /// and IntroSequeSelected.
    /// </summary>
    List<List<DialogueEntry>> IntroDialogue = new List<List<DialogueEntry>>();
    List<List<DialogueEntry>> IntroSegueDialogue = new List<List<DialogueEntry>>();

	int IntroDialogueSelected = -1;
	/// <summary>
	/// -1 means no segue plays after the desk walk.
	/// </summary>
	int IntroSequeSelected = -1;

	void Awake()
	{
		Instance = this;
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

		// Scene Intro 1: Bad behavior
		List<DialogueEntry> IntroDialogue1 = new List<DialogueEntry>();
		IntroDialogue1.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro1_01"));
		IntroDialogue1.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro1_02"));
		IntroDialogue1.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro1_03"));
		IntroDialogue1.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro1_04"));
		IntroDialogue1.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro1_05"));

		// Scene Intro 2: Wife is upstairs, in a hurry
		List<DialogueEntry> IntroDialogue2 = new List<DialogueEntry>();
		IntroDialogue2.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro2_01"));
		IntroDialogue2.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro2_02"));
		IntroDialogue2.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro2_03"));

		// Scene Intro 3: Daughter is upstairs, in a hurry
		List<DialogueEntry> IntroDialogue3 = new List<DialogueEntry>();
		IntroDialogue3.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro3_01"));
		IntroDialogue3.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro3_02"));
		IntroDialogue3.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro3_03"));

		// Scene Intro 4: He's in a rush, still doesn't have his wife's present
		List<DialogueEntry> IntroDialogue4 = new List<DialogueEntry>();
		IntroDialogue4.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro4_01_cus_cough"));
		IntroDialogue4.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro4_02"));
		IntroDialogue4.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro4_03"));

		// Add All 4 intro dialogue into main list 
		IntroDialogue.Add(IntroDialogue1);
		IntroDialogue.Add(IntroDialogue2);
		IntroDialogue.Add(IntroDialogue3);
		IntroDialogue.Add(IntroDialogue4);

		// Intro 2 and 3 have segues at the end of the scene
		List<DialogueEntry> IntroSegueDialogue2 = new List<DialogueEntry>();
		IntroSegueDialogue2.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro2_segue_01"));
		IntroSegueDialogue2.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro2_segue_02"));

		List<DialogueEntry> IntroSegueDialogue3 = new List<DialogueEntry>();
		IntroSegueDialogue3.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "B_intro3_segue_01"));
		IntroSegueDialogue3.Add(new DialogueEntry(Mil, "TalkWrite", "TalkWritePause", "B_intro3_segue_02"));

		IntroSegueDialogue.Add( IntroSegueDialogue2 );
		IntroSegueDialogue.Add( IntroSegueDialogue3 );
		
		// Rotates the intro across plays: stored 0 plays IntroDialogue1 and saves 1, and stored 3
		// plays IntroDialogue4 and saves 0. The stored value indexes IntroDialogue directly, so it
		// must be 0 to 3.
		IntroDialogueSelected = PlayerPrefs.GetInt("E1_B_Intro", 0);
		

		PlayerPrefs.SetInt("E1_B_Intro", (IntroDialogueSelected == 3 ? 0 : IntroDialogueSelected + 1) );	// Next time we play this scene play a different intro!

		// Intros at index 1 and 2 map to segues 0 and 1. For example, stored 2 plays
		// IntroDialogue3 and later IntroSegueDialogue3.
		if (IntroDialogueSelected == 1){
			IntroSequeSelected = 0;
		} else if (IntroDialogueSelected == 2){
			IntroSequeSelected = 1;
		}

		StartCoroutine(SceneFlow());
	}

	void Update()
	{
		if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			PauseMenu.ShowPause(!(PauseMenu.IsPaused));
	}

	public void EventAnimationEnd(string event_name)
	{
		switch (event_name)
		{
			// "B_Cus_Walk" and "ClockEnd" share one flag, so every walk wait in SceneFlow polls
			// the same field.
			case "B_Cus_Walk":
				AnimCustomerWalkingDone = true;
				break;
			case "ClockEnd":
				AnimCustomerWalkingDone = true;
				break;
			case "CigScratchEnd":
				AnimCigScratchEnd = true;
				break;
		}
	}

	public void OnClickHitBox(GameObject origin_obj)
	{
		// Only the first click counts until SceneFlow clears SelectedItem after the item's line
		// ends.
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
        ItemTracker.Scene = "B";
        ItemTracker.Variation = "A";
        
		CameraFade.DieIn3Seconds();
		SFXController.Instance.PlaySFX("Shopkeeper_WritingLOOP", true, 0.35f);

		// Place the customer track at the entrance
		Customer.transform.FindChild("Customer_Track1").position = Customer_SceneB.Instance.CustomerEnterPosition;

		//Wait a few frames
		yield return null;
		yield return null;

		Customer.SetTrigger("WalkIn");

		while (!(AnimCustomerWalkingDone))
		{
			yield return null;
		}

		// AND TALK
		StartCoroutine(DoDialogueExchange(IntroDialogue[IntroDialogueSelected]));
		Debug.Log("-- ENTER DIALOGUE EXCHANGE: " + IntroDialogueSelected);
		// DoDialogueExchange already set this true before StartCoroutine returned, so the loop
		// waits out the whole intro.
		while (DialogueExchangeHappening)
		{
			yield return null;
		}
        Debug.Log("--- EXIT DIALOGUE EXCHANGE");
        Mil.SetBool("TalkWrite", false);

        // Item stage: each click restarts the 10 s window. It ends 10 s after the last click or
        // once three items are discussed.
        float TenSecondTimed = Time.time + 10.0f;
		while (Time.time < TenSecondTimed)
		{
			if (SelectedItem && !CusTalking)
			{
				TenSecondTimed = Time.time + 10.0f;
				CusTalking = true;
				// The customer's line is named after the item itself.
				StartCoroutine(StartTalking(SelectedItemString, "Item1Discussed", Customer, "Talk", "TalkPause"));
                ItemTracker.SetClickedItem(SelectedItemString);
				ItemsTalkedAbout++;

				// Turn values: airport 0.25, diadem/map/decanter 0.5, familytree/clock 0.75. Any
				// other item keeps -1, the same value set after the stage.
				float customer_turn = -1.0f;

				switch (SelectedItemString)
				{
					case "airport":
						customer_turn = 0.25f;
						break;
					case "diadem":
					case "map":
					case "decanter":
						customer_turn = 0.5f;
						break;
					case "familytree":
					case "clock":
						customer_turn = 0.75f;
						break;
				}

				Customer.SetFloat("Turn", customer_turn);
				yield return new WaitForSeconds(0.25f);

				// We need to look for the following three when expediting our stop
				if (SelectedItemString == "clock" || SelectedItemString == "diadem" || SelectedItemString == "painting")
				{
					Debug.Log("SEPCIAL ITEM SELECTED");
					// Forcing the count to 3 ends the stage once this item's line finishes. For
					// example, clicking clock first ends it after one item, and
					// SpecialSelectedItem later picks the ending.
					ItemsTalkedAbout = 3;
					SpecialSelectedItem = SelectedItemString;
				}
			}
			// After the line, the click latch and Item1Discussed are reset so the next click
			// reuses the same state key.
			if (CusTalking && IsStateSet("Item1Discussed"))
			{

				CusTalking = false;
				SelectedItem = false;
				SetState("Item1Discussed", false);

				if (ItemsTalkedAbout >= 3)
				{
					Debug.Log("SKIPPING OUT!");
					break;
				}
			}
			yield return null;
		}
		Debug.Log("SELECTED ITEM SPECIAL: " + SpecialSelectedItem);
		Customer.SetFloat("Turn", -1.0f);

		yield return new WaitForSeconds(0.25f);
		Debug.Log("SHOUD WALK TO DESK NOW");
		
		// Cleared before the desk walk so only that walk's end event releases the wait.
		AnimCustomerWalkingDone = false;

		Customer.transform.FindChild("Customer_Track1").position = Customer_SceneB.Instance.CustomerDeskPosition;
		Customer.SetTrigger("WalkDesk");
		while (!(AnimCustomerWalkingDone))
		{
			yield return null;
		}

		Debug.Log(" DO I NEED INTRO SEGUE: " + IntroSequeSelected);

		// Only intros at index 1 and 2 have a segue.
		if (IntroSequeSelected != -1)
		{
			StartCoroutine(DoDialogueExchange(IntroSegueDialogue[IntroSequeSelected]));
			Debug.Log("-- ENTER SEGUE  DIALOGUE EXCHANGE: " + IntroSequeSelected);
			while (DialogueExchangeHappening)
			{
				yield return null;
			}
			Debug.Log("--- EXIT SEGUE DIALOGUE EXCHANGE");
		}

		Debug.Log("OPEN DIALOGUE");

		// Dialogue Book Open!
		Mil.SetTrigger("Situp");
		DialogueBook.SetActive(true);
		
		IsDialogueBookActive = true;

		while (IsDialogueBookActive)	// IsDialogueBookActive = FALSE WHEN I CLOSE THE DIALOGUE BOOK
		{
			yield return null;
		}

		//We came back from the dialogue book
		DialogueBook.SetActive(false);


		if (DoClockWalk)
		{
			Mil.Play("Idle");
            SFXController.Instance.PlaySFX("Shopkeeper_WritingLOOP", true, 0.35f);
            AnimCustomerWalkingDone = false;

            Customer.SetTrigger("WalkClock");
			while (!(AnimCustomerWalkingDone))
			{
				yield return null;
			}

			DisableHotspots();
			// Near-instant 0.01 s fade before the clock ending, unlike the 1.5 s fade of the other
			// branch.
			CameraFade.StartAlphaFade(Color.black, false, 0.01f, 0f);
			yield return new WaitForSeconds(0.15f);
			GlobalSceneFlowManager.A1EndingChoice = "ClockFatal";
            StartCoroutine(ClockEnding());
        }
		else
		{
			DisableHotspots();
			CameraFade.StartAlphaFade(Color.black, false, 1.5f);
            yield return new WaitForSeconds(1.0f);
            // Empty string when no clock, diadem or painting was clicked.
            GlobalSceneFlowManager.A1EndingChoice = SpecialSelectedItem;
            Application.LoadLevel("A1_ENDING");
        }
	}


    //Clock walk out, B speaks, shouldnt be interruptable
    private IEnumerator ClockEnding()
    {
        //use new dialoge audio controller (not "SFX")
        SFXController.Instance.StopPlaying();
        // The writing loop stops first. This wait has no click check, so the line cannot be
        // skipped before A1_ENDING loads.
        DialogueController.Instance.PlayDialogue("D_Clock_Murder");

        while (DialogueController.Instance.IsPlaying())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("A1_ENDING");
    }

	public void MIL_PlayCig()
	{
		StartCoroutine(MIL_PlayCigCoroutine());
	}

	public IEnumerator MIL_PlayCigCoroutine()
	{
		// Reset before the trigger so an earlier event cannot end this wait.
		AnimCigScratchEnd = false;
		Mil.SetTrigger("CigScratch");
		IsMilScratching = true;
		float t = Time.time + 2.15f;
		// Loops until the CigScratchEnd event has fired and 2.15 s have passed; e.g. an event at 1
		// s still waits until 2.15 s. The book timestamp is refreshed every frame meanwhile.
		while (!AnimCigScratchEnd || Time.time < t)
		{
			yield return null;
			DialogueBookController.Instance.SetTimeStamp();
		}
		AnimCigScratchEnd = true;
		IsMilScratching = false;
	}

	public IEnumerator DoDialogueExchange(List<DialogueEntry> dialogue_exchange)
	{
		DialogueExchangeHappening = true;
		// A null list ends synchronously, leaving DialogueExchangeHappening false again.
		if (dialogue_exchange != null)
		{
			for (int ii = 0; ii < dialogue_exchange.Count; ii++)
			{
				// Reset per line so the wait holds until this line's StartTalking marks it.
				SetState("Talking", false);

				StartCoroutine(StartTalking(dialogue_exchange[ii].DialogueLine, "Talking", dialogue_exchange[ii].SourceObject, dialogue_exchange[ii].TalkTag, dialogue_exchange[ii].TalkPause));

				while (IsStateSet("Talking") == false)
				{
					yield return null;
				}
			}
		}
		DialogueExchangeHappening = false;
	}

	public IEnumerator StartTalking(string name, string state_to_set, Animator the_animation_object, string talk_string, string talk_pause)
	{
		while (NotesDisplay.IsNotesOrPaused())
			yield return null;

		float talk_interrupt_possible = Time.time + 0.25f;

		// A line that fails to play still marks state_to_set, so waiting flows continue.
		if (DialogueController.Instance.PlayDialogue(name))
		{
			if (the_animation_object != null)
				the_animation_object.SetBool(talk_string, true);

			bool mouth_moving = false;
			CursorController.Instance.SetTalkingCursor(true);

			// Mouth flag toggles only on loud/quiet transitions, clearing talk_pause when loud and
			// setting it when quiet.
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
						// Clicks count only after 0.25 s. A click waits 0.1 s and stops the line
						// unless notes or pause opened meanwhile.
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

			if (the_animation_object != null)
			{
				the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
				the_animation_object.GetComponent<Animator>().SetBool(talk_string, false);
			}
		}

		// A null or empty state_to_set marks nothing.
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
		// GameObject.Find skips inactive objects, so repeat calls do nothing.
		GameObject hitboxes = GameObject.Find("HitBoxes");
		if (hitboxes != null)
			hitboxes.SetActive(false);
	}
}
