/*
 * Runs a timed sequence that toggles six scene objects, handing off from CUS_Walk through talk and
 * gesture objects to MIL_TalkWrite. Awake stores the component as a static Instance so other
 * scripts can call MoveOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectStates : MonoBehaviour
{
    public GameObject CUS_Walk;
    public GameObject CUS_Talk;
    public GameObject MIL_Talk;
    public GameObject MIL_TalkWrite;
    public GameObject MIL_Gest_CC;
    public GameObject MIL_Gest_DD;

    public static ObjectStates Instance;

    private void Awake()
    {
        // Instance stays null until Awake runs; with several components, the last one to wake
        // wins.
        Instance = this;
    }


    public void MoveOn()
    {
        // Each call starts its own coroutine, so repeated calls overlap and interleave their
        // toggles.
        StartCoroutine(MakeConversation());
    }

    IEnumerator MakeConversation()
    {
        CUS_Talk.SetActive(true);
        // Each object is enabled one frame before the previous one is disabled, so for one frame
        // both are active.
        yield return null;
        CUS_Walk.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        MIL_Talk.SetActive(true);
        yield return null;
        MIL_TalkWrite.SetActive(false);
        yield return new WaitForSeconds(0.75f);
        MIL_Gest_CC.SetActive(true);
        yield return null;
        MIL_Talk.SetActive(false);
        yield return new WaitForSeconds(0.75f);
        MIL_Gest_DD.SetActive(true);
        yield return null;
        MIL_Gest_CC.SetActive(false);
        yield return null;
        
        yield return new WaitForSeconds(0.4f);
        MIL_TalkWrite.SetActive(true);
        yield return null;
        MIL_Gest_DD.SetActive(false);
    }
}
