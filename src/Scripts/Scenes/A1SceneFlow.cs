/*
 * Runs the A1 shop scene as one coroutine that waits in turn on clicks, timers and animation
 * events. After the shopkeeper sits, a first ten-second pick plays an item's line. A second pick
 * moves the entered customer to that item's position; with no second pick the customer leaves and
 * "A2" loads. Then comes a random customer reaction, a fifteen-second pick (or a random tagged
 * item) for the standing shopkeeper, a second reaction, and a fade to "B". OnClickHitBox and
 * EventAnimationEnd only set fields, and the talking coroutines raise FlowStates flags; SceneFlow
 * polls all of these each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////
// File Header Information
// A1SceneFlow
//
// class to control the A1 scene flow.
//
///////////////////////////////////////////////////////////////////////////////

public class A1SceneFlow : MonoBehaviour 
{
    /// <summary>
    /// Animated objects switched on and off as the scene moves on. The Animators on
    /// AnimCustomerMoveC, AnimShopKeeperSit and AnimShopKeeperStandUp receive the Position, Turn,
    /// Item2Variant and talk parameters.
    /// </summary>
    public GameObject AnimShopKeeperEnter;
    public GameObject AnimShopKeeperSit;
    public GameObject AnimShopKeeperStandUp;
    public GameObject AnimCustomerEnter;
    public GameObject AnimCustomerLeave;
    public GameObject AnimCustomerMoveC;
    public GameObject AnimCustomerTurnC;

    /// <summary>
    /// Set by EventAnimationEnd and polled by SceneFlow. Each flag stays true once set unless
    /// SceneFlow clears it before waiting.
    /// </summary>
    private bool AnimShopKeeperEnterDone;
    private bool AnimCustomerWalkingDone;
    /// <summary>
    /// Written by OnClickHitBox. SceneFlow clears SelectedItem at the start of each selection
    /// window so that earlier clicks don't count.
    /// </summary>
    private bool SelectedItem;
    private string SelectedItemString = "";
    /// <summary>
    /// Set when SceneFlow starts a line, so each window acts on one click only. Because it is still
    /// false when nothing was clicked, the wait after the first window is skipped in that case.
    /// </summary>
    private bool ShopKeeperTalking;
    private bool AnimShopKeeperWalkingDone;
    private bool AnimCustomerEnteredDone;
    private bool Item1Discussed;
    private bool AnimCustTurn;
    /// <summary>
    /// Position number from CustomerPosition for the second pick. The path with no second pick
    /// leaves the scene before this value is read.
    /// </summary>
    private int CustomerPositionSelected = 0;

    /// <summary>
    /// Flags raised by the talking coroutines; only keys added in Start can be set.
    /// </summary>
    private Dictionary<string,bool> FlowStates = new Dictionary<string,bool>(10);
    
    /// <summary>
    /// Maps item object names to customer position 1, 2 or 3.
    /// </summary>
    private Dictionary<string,int> CustomerPosition = new Dictionary<string,int>(20);


    /////////////////////////////////////////////////////////////
    // Start
    //
    // Called before the first frame update.
    //
    /////////////////////////////////////////////////////////////

    void Start()
    {
        FlowStates.Add("Item1Discussed", false);
        FlowStates.Add("Item2Discussed", false);
        FlowStates.Add("Item3Discussed", false);
        FlowStates.Add("CustReact1", false);
        FlowStates.Add("CustReact2", false);
        FlowStates.Add("FollowMe", false);

        // Three items per position. Every hit box the player can click in the second window needs
        // an entry here, because SceneFlow indexes this map directly by the clicked object's name.
        CustomerPosition.Add("Chess", 1);
        CustomerPosition.Add("Necklace", 1);
        CustomerPosition.Add("Spoon", 1);
        CustomerPosition.Add("Owl", 2);
        CustomerPosition.Add("Hipflask", 2);
        CustomerPosition.Add("Rug", 2);
        CustomerPosition.Add("Ivorybox", 3);
        CustomerPosition.Add("Silverspoons", 3);
        CustomerPosition.Add("Guncane", 3);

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
    // This event gets called when an animation will be processed
    //
    /////////////////////////////////////////////////////////////
    public void EventAnimationEnd(string event_name)
    {
        // Maps each event name to the flag that one of SceneFlow's waits polls; unknown names are
        // ignored.
        switch(event_name)
        {
            case "A1_SHK_Enter":
                AnimShopKeeperEnterDone = true;   
                break;

            case "A1_CUS_MoveC":
                AnimCustomerWalkingDone = true;
                break;
            
            case "A1_SHK_StandUp":
                AnimShopKeeperWalkingDone = true;
                break;

            case "A1_CUS_Enter":
                AnimCustomerEnteredDone = true;
                break;
            case "Cust_Turn":
                AnimCustTurn = true;
                break;
        }
    }

    /////////////////////////////////////////////////////////////
    // OnClickHitBox
    // 
    // Event received when one of the item hit boxes received a
    // click.
    //
    /////////////////////////////////////////////////////////////
    public void OnClickHitBox(GameObject origin_obj)
    {
        // Every click overwrites the previous name, so within a window the last click before
        // SceneFlow checks is the one used.
        SelectedItemString = origin_obj.name;
        SelectedItem = true;
    }

    /////////////////////////////////////////////////////////////
    // SceneFlow
    //
    // Conversation Flow:
    // 1. Customer enters & SK responds
    // 2. Player Selects a second item & Customer reacts ([towards item])
    // 3. SK responds in StandUp
    // 4. Customer Reacts only if Player chooses the same item
    // 
    /////////////////////////////////////////////////////////////
	IEnumerator SceneFlow()
    {
        // ItemTracker gets the scene and variation A before anything is clicked; the variation
        // switches to B only once the second pick is made.
        ItemTracker.Scene = "A1";
        ItemTracker.Variation = "A";

        CameraFade.DieIn3Seconds();

        // The shopkeeper sits only after the entry animation reports "A1_SHK_Enter".
        AnimShopKeeperEnter.SetActive(true);
        while (!AnimShopKeeperEnterDone)
        {
            yield return null;
        }
        AnimShopKeeperEnter.SetActive(false);
        AnimShopKeeperSit.SetActive(true);

        // First window: ten seconds, checked every frame. A click starts the item's "_a" line and
        // ends the window at once; with no click the window runs out and the scene goes on.
        float TenSecondTimed = Time.time + 10f;
        while (Time.time < TenSecondTimed)
        {
            if (SelectedItem && !ShopKeeperTalking)
            {
                Debug.Log("SELECTED ITEM: " + SelectedItemString);
                ShopKeeperTalking = true;

                ItemTracker.SetClickedItem(SelectedItemString);
                StartCoroutine(StartTalking(SelectedItemString + "_a", "Item1Discussed",
                                AnimShopKeeperSit));
                SteamAchievements.Instance.SetProgressForShop("A1", SelectedItemString + "_A");
                break;
            }
            yield return null;
        }
        
        // Waits for the first line to finish. This is skipped when nothing was clicked, because
        // ShopKeeperTalking is still false.
        while (ShopKeeperTalking && !IsStateSet("Item1Discussed"))
        {
            yield return null;
        }

        // The customer's entry waits on "A1_CUS_Enter", and then the move to point C starts at
        // once.
        AnimCustomerEnteredDone = false;
        AnimCustomerEnter.SetActive(true);
        while (!AnimCustomerEnteredDone)
        {
            yield return null;
        }
        AnimCustomerMoveC.SetActive(true); // move to be point C

        // Clicks made during the first line are discarded here, before the second window opens.
        SelectedItem = false;
        TenSecondTimed = Time.time + 10f;
        ShopKeeperTalking = false;
        while (Time.time < TenSecondTimed)
        {
            if (SelectedItem && !ShopKeeperTalking)
            {
                Debug.Log("SELECTED ITEM 2: " + SelectedItemString);
                ShopKeeperTalking = true;

                StartCoroutine(StartTalking(SelectedItemString + "_a", "Item2Discussed",
                                AnimShopKeeperSit));
                SteamAchievements.Instance.SetProgressForShop("A1", SelectedItemString + "_A");
                ItemTracker.SetClickedItem(SelectedItemString);
                // Example: clicking "Owl" gives position 2. The walking customer gets it now, and
                // the standing shopkeeper gets it later as its Position parameter.
                CustomerPositionSelected = CustomerPosition[SelectedItemString];
                AnimCustomerMoveC.GetComponent<Animator>().SetInteger("Position", CustomerPositionSelected);
                break;
            }
            yield return null;
        }

        // With no second pick within ten seconds, the customer walks out and the scene fades to
        // "A2", skipping the rest of the flow.
        if(!SelectedItem)
        {
            // selected item timed out
            AnimCustomerMoveC.SetActive(false);
            AnimCustomerLeave.SetActive(true);
            SteamAchievements.Instance.SetProgressIgnoringCustomer("A1");
            // Start final transition to A2
            yield return new WaitForSeconds(2.0f);
            // Hit boxes are switched off before the fade, so no item clicks arrive during the
            // transition.
            DisableHotspots();
            CameraFade.StartAlphaFade(Color.black, false, 1.5f, 0.0f);
            yield return new WaitForSeconds(1.0f);

            Application.LoadLevel("A2");
            yield break;
        }
        ItemTracker.Variation = "B";
        // Waits for the move to the chosen position to report "A1_CUS_MoveC".
        while (!AnimCustomerWalkingDone)
        {
            yield return null;
        }

        // The customer turns exactly once. If the line is still playing one second after this
        // point, Turn fires then and turn_timer becomes 0 as a done marker; if the line ends
        // sooner, the check after the loop fires it. Example: a three-second line turns about one
        // second in, while a half-second line turns right after it ends.
        float turn_timer = Time.time + 1f;
        AnimCustTurn = false;
        while (ShopKeeperTalking && !IsStateSet("Item2Discussed"))
        {
            if (Time.time > turn_timer && turn_timer != 0f)
            {
                AnimCustomerMoveC.GetComponent<Animator>().SetTrigger("Turn");
                turn_timer = 0f;
            }
            yield return null;
        }

        if (turn_timer != 0f)
        {
            AnimCustomerMoveC.GetComponent<Animator>().SetTrigger("Turn");

        }
        // Int Random.Range excludes its upper bound, so this gives 0 or 1 with equal chance. A 1
        // plays the "cus_r1c_*" lines and a 0 plays "cus_r1_*", and the same number goes to
        // Item2Variant.
        int reaction_type = Random.Range(0,2);
        AnimCustomerMoveC.GetComponent<Animator>().SetInteger("Item2Variant", reaction_type);
        if (reaction_type == 1)
        {
            StartCoroutine(StartTalkingTwo("cus_r1c_*", "CustReact1", 
                            AnimCustomerMoveC.GetComponent<Animator>(), "Talk", "TalkPause"));
        }
        else
        {
            StartCoroutine(StartTalkingTwo("cus_r1_*", "CustReact1", 
                            AnimCustomerMoveC.GetComponent<Animator>(), "Talk", "TalkPause"));
        }
        Debug.Log("Customer reaction: " + reaction_type);
            
        while (!IsStateSet("CustReact1"))
        {
            yield return null;
        }

        Debug.Log("Customer reacted: ");
        // Third window: up to fifteen seconds. A click ends it early; otherwise it runs out and a
        // random item is used below.
        float FiveteenSecondTimer = Time.time + 15f;
        SelectedItem = false;
        ShopKeeperTalking = false;

        while (Time.time < FiveteenSecondTimer)
        {
            if(SelectedItem && !ShopKeeperTalking)
            {
                break;
            }
            yield return null;
        }
        // The shopkeeper stands, Item2Variant is reset to -1 and Turn fires again. The flow then
        // waits for "A1_SHK_StandUp" before swapping in the standing object.
        AnimShopKeeperSit.GetComponent<Animator>().SetTrigger("StandUp");
        AnimCustomerMoveC.GetComponent<Animator>().SetInteger("Item2Variant", -1);
        AnimCustomerMoveC.GetComponent<Animator>().SetTrigger("Turn");
        while (!AnimShopKeeperWalkingDone)
        {
            yield return null;
        }
        AnimShopKeeperStandUp.SetActive(true);

        // The standing shopkeeper gets the same position the customer got from the second pick.
        AnimShopKeeperStandUp.GetComponent<Animator>().SetInteger("Position", 
                                CustomerPositionSelected);
        AnimShopKeeperSit.SetActive(false);
        if(!SelectedItem)
        {
            // Needs at least one active object tagged "Item", because FindGameObjectsWithTag finds
            // only active objects. Random.Range(0, Length) yields an index from 0 to Length - 1.
            GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
            int ran_item = Random.Range(0,items.Length);

            SelectedItemString = items[ran_item].name;
        }
        // This is also reached if the player selects an item
        ShopKeeperTalking = true;

        // Plays the chosen item's "_b" line; achievement progress and ItemTracker record the item
        // after the line starts.
        StartCoroutine(StartTalking(SelectedItemString + "_b", "Item3Discussed", 
                            AnimShopKeeperStandUp));
        SteamAchievements.Instance.SetProgressForShop("A1", SelectedItemString + "_B");
        ItemTracker.SetClickedItem(SelectedItemString);

        while (!IsStateSet("Item3Discussed"))
        {
            yield return null;
        }
        ShopKeeperTalking = false;

        // Parameters for the second customer reaction are set before its lines start.
        AnimCustomerMoveC.GetComponent<Animator>().SetInteger("Item2Variant", 0);
        AnimCustomerMoveC.GetComponent<Animator>().SetInteger("ItemNumber", 3);

        StartCoroutine(StartTalkingTwo("cus_r2_*", "CustReact2", 
                        AnimCustomerMoveC.GetComponent<Animator>(), "Talk", "TalkPause"));

        while (!IsStateSet("CustReact2"))
        {
            yield return null;
        }

        // Closing shopkeeper line; scene "B" loads only after this line sets "FollowMe".
        ShopKeeperTalking = true;
        StartCoroutine(StartTalking("sk_followme", "FollowMe", AnimShopKeeperStandUp));

        while (!IsStateSet("FollowMe"))
        {
            yield return null;
        }
        ShopKeeperTalking = false;

        // send the player to scene B
        DisableHotspots();
        CameraFade.StartAlphaFade(Color.black, false, 1.5f, 0.0f);
        yield return new WaitForSeconds(1.0f);

        Application.LoadLevel("B");
    }

    /////////////////////////////////////////////////////////////
    // StartTalking
    //
    // Coroutine is started by the scene flow script to run a 
    // dialogue.
    //
    /////////////////////////////////////////////////////////////
    public IEnumerator StartTalking(string name, string state_to_set, GameObject the_animation_object)
    {
        // A line never starts while the notes view or the pause menu is showing; it waits for both
        // to close.
        while (NotesDisplay.IsNotesOrPaused())
        {
            yield return null;
        }

        float talk_interrupt_possible = Time.time + 0.25f;
        if (DialogueController.Instance.PlayDialogue(name))
        {
            if (the_animation_object != null)
            {
                // For the line, EndTalk is false and SitTalking is true. The end of this method
                // reverses both, so every finished line leaves EndTalk true.
                the_animation_object.GetComponent<Animator>().SetBool("EndTalk", false);
                the_animation_object.GetComponent<Animator>().SetBool("SitTalking", true);
            }
            bool mouth_moving = false;
            // The talking cursor is shown only while the line plays and is switched off whether
            // the line ends or is skipped.
            CursorController.Instance.SetTalkingCursor(true);
            while (DialogueController.Instance.IsPlaying())
            {
                if(DialogueController.Instance.IsLoudEnoughForMouth() && !mouth_moving)
                {
                    mouth_moving = true;

                    if(the_animation_object != null)
                    {
                        the_animation_object.GetComponent<Animator>().SetBool("TalkPause", false);
                    }
                }
                else if (!DialogueController.Instance.IsLoudEnoughForMouth() && mouth_moving)
                {
                    mouth_moving = false;

                    if (the_animation_object != null)
                    {
                        the_animation_object.GetComponent<Animator>().SetBool("TalkPause", true);
                    }
                }

                // A click after the quarter-second grace period waits 0.1 s and skips the line
                // only if notes and pause are still closed at that point.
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
            CursorController.Instance.SetTalkingCursor(false);

            if (the_animation_object != null)
            {
                the_animation_object.GetComponent<Animator>().SetBool("TalkPause", false);
                the_animation_object.GetComponent<Animator>().SetBool("SitTalking", false);
                the_animation_object.GetComponent<Animator>().SetBool("EndTalk", true);
            }
        }

        // The flag is set even when PlayDialogue fails, so SceneFlow's waits move on past a line
        // that could not start.
        if (!string.IsNullOrEmpty(state_to_set))
        {
            SetState(state_to_set, true);
        }
        yield return null;
    }

    /////////////////////////////////////////////////////////////
    // StartTalkingTwo
    //
    // StartTalking with more parameters for the change of animations.
    //
    /////////////////////////////////////////////////////////////
    public IEnumerator StartTalkingTwo(string name, string state_to_set, Animator the_animation_object,
                                    string talk_string, string talk_pause)
    {
        // Unlike StartTalking, this does not wait for notes or pause to close, shows no talking
        // cursor, and takes the animator and parameter names from the caller.
        float talk_interrupt_possible = Time.time + 0.25f;
        if (DialogueController.Instance.PlayDialogue(name))
        {
            if (the_animation_object != null)
            {
                the_animation_object.SetBool(talk_string, true);
            }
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

                // A click after the quarter-second grace period stops the line at once, with no
                // check for notes or pause.
                if (Time.time > talk_interrupt_possible && Input.GetMouseButtonDown(0))
                {
                    DialogueController.Instance.StopPlaying();
                    break;
                }
                
                yield return null;
            }

            // Both talk parameters are cleared whether the line ended on its own or was skipped.
            if (the_animation_object != null)
            {
                the_animation_object.GetComponent<Animator>().SetBool(talk_pause, false);
                the_animation_object.GetComponent<Animator>().SetBool(talk_string, false);
            }
        }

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

    /// <summary>
    /// Deactivating the "HitBoxes" parent stops further item clicks. GameObject.Find finds only
    /// active objects, so a second call finds nothing and the null check skips the rest.
    /// </summary>
    public void DisableHotspots()
    {
        GameObject hitboxes_parent = GameObject.Find("HitBoxes");
        if (hitboxes_parent != null)
        {
            hitboxes_parent.SetActive(false);
        }
    }
}
