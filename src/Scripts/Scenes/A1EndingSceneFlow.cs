/*
 * Plays the A1 ending. It builds a scripted exchange of shopkeeper and customer lines from
 * GlobalSceneFlowManager.A1EndingChoice, plays the lines in order, walks the customer out and then
 * leaves the scene. SceneFlow is the main coroutine. It hands the chosen list to
 * DoDialogueExchange, which starts one StartTalking coroutine per entry and waits on the shared
 * "Talking" flag in FlowStates before starting the next line. EventAnimationEnd sets
 * AnimCustomerWalkingDone, which SceneFlow polls to learn when the exit animation reaches the
 * door. Start must fill FlowStates before any talking runs, because SetState ignores names that
 * are not already keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////
// File Header Information
// A1EndingSceneFlow
//
// class to control the A1 ending scene flow.
//
///////////////////////////////////////////////////////////////////////////////

public class A1EndingSceneFlow : MonoBehaviour 
{
    /// <summary>
    /// Animators for the seated customer, the shopkeeper and the customer's exit. DialogueEntry
    /// lines carry Customer or ShopKeeper so that StartTalking drives that character's talk
    /// parameters. SceneFlow swaps Customer for CustomerLeave after the first door event.
    /// </summary>
    public Animator Customer;
    public Animator ShopKeeper;
    public Animator CustomerLeave;

    private bool AnimCustomerWalkingDone;
    private bool SelectedItem;
    private string SelectedItemString = "";
    private int ItemsTalkedAbout = 0;
    private bool CusTalking;

    /// <summary>
    /// Set in Awake, so the instance that woke most recently is the one that other scripts reach
    /// through this field.
    /// </summary>
    public static A1EndingSceneFlow Instance = null;

    public bool IsDialogueBookActive = false;

    public bool DoClockWalk = false;
    /// <summary>
    /// Named flags read by IsStateSet and written by SetState; only the keys added in Start can
    /// ever become true.
    /// </summary>
    private Dictionary<string, bool> FlowStates = new Dictionary<string, bool>(10);

    /// <summary>
    /// The lines SceneFlow hands to DoDialogueExchange. Start gives it a seven-line default, and
    /// SceneFlow replaces that default when the ending choice matches one of the four names it
    /// tests.
    /// </summary>
    private List<DialogueEntry> EndingDialogue = null;
    /// <summary>
    /// True from the first step of DoDialogueExchange until its loop ends; SceneFlow polls it to
    /// know when the exchange is over.
    /// </summary>
    public bool DialogueExchangeHappening = false;

    public static bool AnimCigScratchEnd = false;
    public static bool IsMilScratching = false;
    public string SpecialSelectedItem = "";

    private int IntroDialogueSelected = -1;
    private int IntroSequeSelected = -1;

    /////////////////////////////////////////////////////////////
    // Awake
    //
    // Called when the script instance is being loaded.
    //
    /////////////////////////////////////////////////////////////

    void Awake()
    {
        Instance = this;
    }

    /////////////////////////////////////////////////////////////
    // Start
    //
    // Called before the first frame update. Used to set up default scripting values.
    //
    /////////////////////////////////////////////////////////////

    void Start()
    {
        // These keys must exist before any talking begins. SetState silently ignores unknown
        // names, so without "Talking" here DoDialogueExchange would wait on it forever.
        FlowStates.Add("Item1Discussed", false);
        FlowStates.Add("Item2Discussed", false);
        FlowStates.Add("Item3Discussed", false);
        FlowStates.Add("CustReact1", false);
        FlowStates.Add("CustReact2", false);
        FlowStates.Add("FollowMe", false);
        FlowStates.Add("Talking", false);

        // Default exchange, used only if A1EndingChoice matches none of the names tested in
        // SceneFlow. It is the "clockfatal" list with a seventh shopkeeper line added.
        EndingDialogue = new List<DialogueEntry>();
        EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk01"));
        EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus02"));
        EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk03"));
        EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus04"));
        EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk05"));
        EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus06"));
        EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk07"));

        // Started last, after FlowStates and EndingDialogue are filled.
        StartCoroutine(SceneFlow());
    }

    /////////////////////////////////////////////////////////////
    // Update
    //
    // Called once per frame.
    //
    /////////////////////////////////////////////////////////////

    void Update()
    {
        // Toggles the pause menu when Escape is released.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PauseMenu.ShowPause(!(PauseMenu.IsPaused));
        }
    }

    /////////////////////////////////////////////////////////////
    // EventAnimationEnd
    //
    /////////////////////////////////////////////////////////////
    public void EventAnimationEnd(string event_name)
    {
        // Only "Cus_Door" is handled and any other name is ignored. Each call sets the flag that
        // both of SceneFlow's door waits poll.
        switch (event_name)
        {
            case "Cus_Door":
                AnimCustomerWalkingDone = true;
                break;
        }
    }

    /////////////////////////////////////////////////////////////
    // OnClickHitBox
    // 
    // Event received when one of the item hit boxes received a
    // click. The first selection is not overwritten.
    //
    /////////////////////////////////////////////////////////////
    public void OnClickHitBox(GameObject origin_obj)
    {
        if (!SelectedItem)
        {
            SelectedItem = true;
            SelectedItemString = origin_obj.name;
        }
    }

    /////////////////////////////////////////////////////////////
    // StartDialogeExchange
    //
    // Start a dialogue exchange
    //
    /////////////////////////////////////////////////////////////
    public void StartDialogeExchange(List<DialogueEntry> ex)
    {
        // Runs the exchange as its own coroutine and returns at once; callers can poll
        // DialogueExchangeHappening to learn when it ends.
        StartCoroutine(DoDialogueExchange(ex));
    }

    /////////////////////////////////////////////////////////////
    // SceneFlow
    //
    // Plays the ending dialogue for the chosen item, lets the
    // customer leave and moves on to the next scene.
    // 
    /////////////////////////////////////////////////////////////
    IEnumerator SceneFlow()
    {
        // Waits one frame before fading and choosing the dialogue.
        yield return null;
        CameraFade.DieIn3Seconds();

        // The choice is compared lower-cased, so "Diadem" and "DIADEM" both match.
        if (GlobalSceneFlowManager.A1EndingChoice.ToLower() == "diadem")
        {
            SteamAchievements.Instance.UnlockAchievement(SteamAchievements.Achievement.A1_DIADEM);

            // Random.Range with int arguments excludes the upper bound, so it returns one of the
            // 101 values from 0 to 100. Values 0 to 49 pass, so variant a plays 50 times in 101,
            // slightly under half.
            if (UnityEngine.Random.Range(0, 101) < 50)
            {
                // Each matching choice builds a fresh list that replaces the Start default: the
                // diadem ending has two four-line variants, painting has eight lines and clock has
                // six.
                EndingDialogue = new List<DialogueEntry>();
                EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_diadem_a_cus01"));
                EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_diadem_a_sk02"));
                EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_diadem_a_cus03"));
                EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_diadem_a_sk04"));
            }
            else
            {
                EndingDialogue = new List<DialogueEntry>();
                EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_diadem_b_cus01"));
                EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_diadem_b_sk02"));
                EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_diadem_b_cus03"));
                EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_diadem_b_sk04"));
            }
        }

        else if (GlobalSceneFlowManager.A1EndingChoice.ToLower() == "painting")
        {
            SteamAchievements.Instance.UnlockAchievement(SteamAchievements.Achievement.A1_PAINTING);

            EndingDialogue = new List<DialogueEntry>();
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_painting_cus01"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_painting_sk02"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_painting_cus03"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_painting_sk04"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_painting_cus05"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_painting_sk06"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_painting_cus07"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_painting_sk08"));
        }
        else if (GlobalSceneFlowManager.A1EndingChoice.ToLower() == "clock")
        {
            SteamAchievements.Instance.UnlockAchievement(SteamAchievements.Achievement.A1_CLOCK);

            EndingDialogue = new List<DialogueEntry>();
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_1_cus01"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_1_sk02"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_1_cus03"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_1_sk04"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_1_cus05"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_1_sk06"));
        }
        else if (GlobalSceneFlowManager.A1EndingChoice.ToLower() == "clockfatal")
        {
            EndingDialogue = new List<DialogueEntry>();
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk01"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus02"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk03"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus04"));
            EndingDialogue.Add(new DialogueEntry(ShopKeeper, "Talk", "TalkPause", "ending_clock_2_sk05"));
            EndingDialogue.Add(new DialogueEntry(Customer, "Talk", "TalkPause", "ending_clock_2_cus06"));
        }

        // StartCoroutine runs DoDialogueExchange up to its first yield before returning, so
        // DialogueExchangeHappening is already true when this loop first checks it. With an empty
        // list the flag is false again by then, and no frame is spent waiting.
        StartCoroutine(DoDialogueExchange(EndingDialogue));
        while (DialogueExchangeHappening)
        {
            yield return null;
        }

        // Cleared before the trigger so that a door event left over from earlier cannot end this
        // wait at once.
        AnimCustomerWalkingDone = false;
        Customer.SetTrigger("Leave");
        while (!AnimCustomerWalkingDone)
        {
            yield return null;
        }
        // After the first door event, the seated customer is hidden and the separate leaving
        // object takes over.
        CustomerLeave.gameObject.SetActive(true);
        Customer.gameObject.SetActive(false);

        // Cleared again so that the flow waits for a second "Cus_Door" event before changing
        // scene.
        AnimCustomerWalkingDone = false;
        while (!AnimCustomerWalkingDone)
        {
            yield return null;
        }

        // The fatal clock ending loads "C" directly. Every other choice starts a fade to black,
        // waits one second and then hands over to GlobalSceneFlowManager.StartGame.
        if (GlobalSceneFlowManager.A1EndingChoice.ToLower() == "clockfatal")
        {
            Application.LoadLevel("C");
        }
        else
        {
            CameraFade.StartAlphaFade(Color.black, false, 1.5f, 0.0f);
            yield return new WaitForSeconds(1.0f);

            GlobalSceneFlowManager.StartGame();
        }
    }

    /////////////////////////////////////////////////////////////
    // DoDialogueExchange
    //
    // This could eventually be moved out into a separate
    // class if we need more dialogue exchange.
    /////////////////////////////////////////////////////////////
    public IEnumerator DoDialogueExchange(List<DialogueEntry> dialogue_exchange)
    {
        // Lines play strictly in list order, and each line starts only after the previous
        // StartTalking has set "Talking".
        DialogueExchangeHappening = true;
        for (int c = 0; c < dialogue_exchange.Count; ++c)
        {
            // Cleared before the line starts so that the wait below cannot be satisfied by the
            // previous line's flag.
            SetState("Talking", false);
            StartCoroutine(StartTalking(dialogue_exchange[c].DialogueLine,
                            "Talking",
                            dialogue_exchange[c].SourceObject,
                            dialogue_exchange[c].TalkTag,
                            dialogue_exchange[c].TalkPause));

            // If PlayDialogue fails, StartTalking sets "Talking" before its first yield. This loop
            // then falls through, and the next line starts in the same frame.
            while (!IsStateSet("Talking"))
            {
                yield return null;
            }
        }

        DialogueExchangeHappening = false;
    }

    /////////////////////////////////////////////////////////////
    // StartTalking
    //
    /////////////////////////////////////////////////////////////

    public IEnumerator StartTalking(string name, string state_to_set, Animator the_animation_object,
                                    string talk_string, string talk_pause)
    {
        // A left click can skip the line only after a quarter second has passed since this call;
        // earlier clicks are ignored.
        float talk_interrupt_possible = Time.time + 0.25f;
        // If the line cannot be started, no animator parameter is touched, but the state flag
        // below is still set so that waiting callers move on.
        if (DialogueController.Instance.PlayDialogue(name))
        {
            if (the_animation_object != null)
            {
                // talk_string stays true for the whole line.
                the_animation_object.SetBool(talk_string, true);
            }
            // mouth_moving tracks the last loudness seen, so talk_pause is written only when
            // loudness crosses the mouth threshold, not on every frame.
            bool mouth_moving = false;
            while (DialogueController.Instance.IsPlaying())
            {
                if (DialogueController.Instance.IsLoudEnoughForMouth() && !mouth_moving)
                {
                    mouth_moving = true;

                    if (the_animation_object != null)
                    {
                        the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
                    }
                }
                else if (!DialogueController.Instance.IsLoudEnoughForMouth() && mouth_moving)
                {
                    mouth_moving = false;

                    if (the_animation_object != null)
                    {
                        the_animation_object.GetComponent<Animator>().SetBool(talk_pause, true);
                    }
                }

                // On a click after the grace period, this waits 0.1 s and stops the line only if
                // neither notes nor pause are then showing; otherwise playback goes on and the
                // click has no effect.
                if (Time.time > talk_interrupt_possible && Input.GetMouseButtonDown(0))
                {
                    yield return new WaitForSeconds(0.1f);
                    if (!NotesDisplay.IsNotesOrPaused())
                    {
                        DialogueController.Instance.StopPlaying();
                        break;
                    }
                }

                yield return null;
            }

            // Both bools are cleared whether the line ended on its own or was skipped, leaving
            // both talk parameters false.
            if (the_animation_object != null)
            {
                the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
                the_animation_object.GetComponent<Animator>().SetBool(talk_string, false);
            }
        }

        // A null or empty state name sets no flag.
        if (!string.IsNullOrEmpty(state_to_set))
        {
            SetState(state_to_set, true);
        }
        yield return null;
    }

    /////////////////////////////////////////////////////////////
    // IsStateSet
    //
    /////////////////////////////////////////////////////////////
    public bool IsStateSet(string statename)
    {
        // Unknown names return false rather than throwing.
        if(FlowStates.ContainsKey(statename) && FlowStates[statename])
        {
            return true;
        }
        return false;
    }

    /////////////////////////////////////////////////////////////
    // SetState
    //
    /////////////////////////////////////////////////////////////
    public void SetState(string statename, bool is_set)
    {
        // Names not added in Start are ignored, never added.
        if (FlowStates.ContainsKey(statename))
        {
            FlowStates[statename] = is_set;
        }
    }
}
