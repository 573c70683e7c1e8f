using UnityEngine;
using System.Collections;

/**
 * This class controls the behavior of the main menu.
 * Also responsible for initializing the game
 */
public class MainMenuController : MonoBehaviour
{

	public GameObject[] MenuEntries;
	public GameObject SpecialEntry;
	public GameObject BackgroundSFX;

	private string[] Scene1Levels=new string[]{"A1", "A2", "D"};

	// this is used for testing purposes to make things work easier
	private string magicword="REWIND";

	// this is used to reset your game, if you get stuck or want to start from the very beginning
	private string resetword="GOALSEEKER";

	private string keyboardebugbuffer;

	// inhibits fade in after returning to the main menu
	public static bool FromStart=true;


	// Use this for initialization
	void Awake()
	{

		// legacy stuff
		if (PlayerPrefs.GetString("Version")!="1.1") 
			PlayerPrefs.SetString("Version", "1.1");

		// With FromStart the screen starts fully black so Start can fade it in; on later returns
		// the camera depth is lowered straight away.
		if (FromStart)
			CameraFade.StartAlphaFade(Color.black, false, 0, 0);
		else
			Camera.main.depth=-1;
	}


	IEnumerator Start ()
	{

		if (FromStart)
		{
			// fade from black
			CursorController.Instance.SetBusyCursor();
			// The menu is built after 1.5 seconds, then fades in from black over 5 seconds while
			// the busy cursor shows.
			yield return new WaitForSeconds(1.5f);
			BuildMenu();
			CameraFade.StartAlphaFade(Color.black, true, 5f);
			yield return new WaitForSeconds(0.1f);
			Camera.main.depth=-1;
			Camera.main.depth=-1;
			
			CursorController.Instance.SetNormalCursor();
		}
		else
			BuildMenu();
		// Static, so it outlives scene loads: only the first visit to the menu fades in.
		FromStart=false;
	}
	
	// Update is called once per frame
	void Update ()
	{

		// check whether any keyboard input matches the magic word
		keyboardebugbuffer+=Input.inputString;
		// The buffer grows while it is a prefix of either word; any other key clears it, e.g. "RX"
		// drops both letters.
		if (magicword.StartsWith(keyboardebugbuffer) && keyboardebugbuffer.Length<=magicword.Length)
		{
			// match
			if (keyboardebugbuffer==magicword)
			{
				// Wipes every saved pref, progress included, then reloads the menu.
				PlayerPrefs.DeleteAll();
				Application.LoadLevel("Main");
			}
		}
		else if (resetword.StartsWith(keyboardebugbuffer) && keyboardebugbuffer.Length<=resetword.Length)
		{
			if (keyboardebugbuffer==resetword)
			{
				Debug.Log("GOALSEEKER");
				// Unlike the other word, this keeps prefs and only resets achievements.
				SteamAchievements.Instance.ResetAchievements();
				Application.LoadLevel("Main");				
			}
		}
		// nope - flush and get out
		else
			keyboardebugbuffer=string.Empty;

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			PauseMenu.ShowPause(!PauseMenu.IsPaused);
		}
	}

	/*
	 * Builds up the menu entries according to user progress
	 */
	void BuildMenu()
	{

		if (PlayerPrefs.GetInt("HasGameCompleted", 0)==1)
			SpecialEntry.SetActive(true);
		else
		{
			int mainmenuentry=PlayerPrefs.GetInt("mainmenuentry", 0);

			// Clamped to 4 and stored back, so MenuEntries needs at least five elements.
			if (mainmenuentry>=4)
			{
				mainmenuentry=4;
				PlayerPrefs.SetInt("mainmenuentry", mainmenuentry);
			}

			// Earlier entries stay visible but unclickable; only the current entry loses its
			// strike.
			for (int entry=0; entry<mainmenuentry; entry++)
			{
				MenuEntries[entry].SetActive(true);
				MenuEntries[entry].transform.Find("Entry").GetComponent<BoxCollider2D>().enabled=false;
			}
			MenuEntries[mainmenuentry].SetActive(true);
			MenuEntries[mainmenuentry].transform.Find("Strike").gameObject.SetActive(false);
		}
	}
	
	// A menu entry was activated. Not perfect.
	void OnEntryClick(string message)
	{

		// now let's save all the progress
		SteamAchievements.Instance.SetProgressForPersistance();

		// pre-increase
		int mainmenuentry=PlayerPrefs.GetInt("mainmenuentry", 0);
		// Raised before loading so the next return to the menu reveals one more entry.
		mainmenuentry++;
		PlayerPrefs.SetInt("mainmenuentry", mainmenuentry);

		// cool, for now, it only toggles between the first two levels of scene1
		// We have the capability of easily adding level after level. 
		int scene1start=PlayerPrefs.GetInt("sc1start", 0);
		// Cycles 0, 1, 2 over Scene1Levels: a stored 2 loads "D" and saves 3, which resets to 0
		// next time.
		if (scene1start>2 || scene1start<0)
			scene1start=0;
		PlayerPrefs.SetInt("sc1start", scene1start+1);

		CameraFade.StartAlphaFade(Color.black, false, 1.5f, 0);
		StartCoroutine(StartTheGame(scene1start));
	}

	/*
	 * start up the game. Wait a bit, then destroy the GlobalSceneFlow. That should bring all the controllers back to life.
	 * Then switch the levels
	 */
	IEnumerator StartTheGame(int scene1start)
	{
		yield return new WaitForSeconds(1);
		GlobalSceneFlowManager.Init();
		DestroyImmediate(GameObject.Find("SFXBackground"));	// not sure even needed anymore. Something things are persistant...
		Application.LoadLevel(Scene1Levels[scene1start]);
	}
}
