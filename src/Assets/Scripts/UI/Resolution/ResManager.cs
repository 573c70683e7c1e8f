using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 
/**
 * This class controls the flow of resolutions. Wants to be a Singleton class. Maybe some stuff is redundant here. The logic is
 * a bit complicated, but the source code looks kind of clean (Just wait until you have a look at  ResKeeperChecker)
 */
#endregion
public class ResManager : MonoBehaviour
{
	public static ResManager Instance = null;
    public GameObject ResEntryPrefab;
    public GameObject ButtonPrefab;
    public GameObject AvailableResolutions;
    public GameObject ResolutionKeeperChecker;
    
    // position to spawn resolutions
    public Transform ResRoot;

    // remembering which one we want to choose when spawning resolutions again
    private int PreSelectedResWidth = -1;
    private int PreSelectedResHeight = -1;

    // no sense in observing pre-selected fullscreen actions. fullscreen button is distinct in its action
    // pre-selected, and then can be reset
    private bool PreSelectedFullscreen;

    // storing the old resolution while diplaying the keeper-checker
    private int OldSelectionWidth = -1;
    private int OldSelectionHeight = -1;
    private bool OldSelectionFullscreen;
    
    // Use this for initialization
    void Start ()
    {
       Instance = this;
    }

    void OnEnable()
    {
        ShowResolutions();
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Responsible for showing the resolutions. For all (4) avaiable Resolutions in this project, it creates a 
    /// resolution prefab and places it in such a way that we have a visual representation of all the resolutions.
    /// then there's the fullscreen button
    /// </summary>
    public void ShowResolutions()
    {
        // reset pre-selection
        PreSelectedResWidth = Screen.width;
        PreSelectedResHeight = Screen.height;

        int jump_dist = 0;
        int shown = 0;
        for (int i=0; i<Screen.resolutions.Length; i++)
        {
            // for now, only show these resolutions because we haven't programmed anything else
            if (Screen.resolutions [i].height <= 1080 && Screen.resolutions [i].width <= 1920) {
                // left or right
                ResEntryController newres = SpawnResEntry (shown % 2 == 0 ? 0 : 2.75f, jump_dist * -0.5f);
                newres.SetResolutionOption (Screen.resolutions [i].width, Screen.resolutions [i].height);

                // already used
                if (Screen.width == Screen.resolutions [i].width && Screen.height == Screen.resolutions [i].height) {
                    PreSelectedResWidth = Screen.resolutions [i].width;
                    PreSelectedResHeight = Screen.resolutions [i].height;
                    newres.SetSelected (true);
                } else {
                    newres.SetSelected (false);
                }
	
			
                // jump a line each other resolution
                if (shown++ % 2 == 1)
                    jump_dist++;
            }
        }
        // leave one empty line to add fullscreen button
        jump_dist++;
		
        GameObject but = (GameObject)Instantiate (ButtonPrefab);
        but.transform.parent = ResRoot;
        but.transform.localPosition = new Vector3 (2.1f, jump_dist * -.5f, 0);

        GameObject.Find("ResFullscreenCross").GetComponent<ResFullscreenChecker>().SetFullscreenOption(Screen.fullScreen);
        PreSelectFullscreen(Screen.fullScreen);
    }

    /// <summary>
    /// Keep showing true if the display is okay. Spawn resolutions and place them accordingly.
    /// </summary>
    /// <returns>The res entry.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public ResEntryController SpawnResEntry(float x, float y)
    {
        GameObject go = (GameObject)Instantiate(ResEntryPrefab);
        go.transform.parent = ResRoot;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.GetComponent<ResEntryController>();
    }

	/*
	 * Lotsa code trying to add destroy event into anonymous function.
	 */
	public void CleanUpShowscreen(){
		List<GameObject> allChildren = new List<GameObject>();
		
		foreach(Transform child in ResRoot) {    
			allChildren.Add(child.gameObject);
		}
		
		allChildren.ForEach(delegate (GameObject child) {
			Destroy(child);
		});
	}

    /// <summary>
    /// Deselects all the resolution prefabs. It has a check list where it checks which resolution thingy is active.
    /// </summary>
    public static void DeselectAll()
    {
        UnityEngine.Object[] all_resentries = GameObject.FindObjectsOfType(typeof(ResEntryController));
        for (int i=0; i<all_resentries.Length; i++)
        {
            ((ResEntryController)all_resentries[i]).SetSelected(false);
        }
    }
    
    /// <summary>
    /// Pre-selects the resolution. Eearlier: resolutions are bound to user input in prefab, now here's the user input that is cached
    /// </summary>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    public void PreSelectRes(int w, int h)
    {
        PreSelectedResHeight = h;
        PreSelectedResWidth = w;
    }

    /// <summary>
    /// Pre-selects the fullscreen option
    /// </summary>
    /// <param name="is_fullscreen">If set to <c>true</c> is fullscreen.</param>
    public void PreSelectFullscreen(bool is_fullscreen)
    {
        PreSelectedFullscreen = is_fullscreen;
    }
    
    /// <summary>
    /// Sets the resolution. No defaults used, it actually REALLY applies the resolution
    /// </summary>
    public void SetResolution()
    {
        OldSelectionWidth = Screen.width;
        OldSelectionHeight = Screen.height;
        OldSelectionFullscreen = Screen.fullScreen;

		Debug.Log("Sel width: "+PreSelectedResWidth+" height: "+PreSelectedResHeight+" Fullscreen:"+PreSelectedFullscreen);
        Screen.SetResolution(PreSelectedResWidth, PreSelectedResHeight, PreSelectedFullscreen);
    }

    /// <summary>
    /// Sets the resolution selector. 
    /// </summary>
    /// <param name="active">If set to <c>true</c> then active.</param>
    public void SetResolutionSelector(bool active)
    {
        AvailableResolutions.SetActive(active);
		if (active) {
			CleanUpShowscreen ();
			ShowResolutions ();
		}
    }

    /// <summary>
    /// count down to reset the previous selection 
    /// </summary>
    /// <param name="active">If set to <c>true</c> then active.</param>
    public void SetResolutionKeeperChecker(bool active)
    {
        PauseMenu.Instance.ShowButtons(!active);
		Time.timeScale=1;
		if (active) {
		   Debug.Log("Show REsolutionkeeperchecker:"+active);
		   StartCoroutine(ShowKeeperCheckerCoroutine(active));
		} else {
			Time.timeScale=0;
			ResolutionKeeperChecker.SetActive(active);
		}
    }

    /// <summary>
    /// Shows the keeper checker coroutine.
    /// </summary>
    /// <returns>The keeper checker coroutine.</returns>
    /// <param name="active">If set to <c>true</c> then active.</param>
    IEnumerator ShowKeeperCheckerCoroutine(bool active)
    {
        yield return new WaitForSeconds(1f);
        ResolutionKeeperChecker.SetActive(active);
    }
    
    /// <summary>
    /// Resets the resolution.
    /// </summary>
    public void ResetResolution()
    {
		Debug.Log("ResetSel width: "+OldSelectionWidth+" height: "+OldSelectionHeight+" Fullscreen:"+OldSelectionFullscreen);
		Screen.SetResolution (OldSelectionWidth, OldSelectionHeight, OldSelectionFullscreen);
    }
}
