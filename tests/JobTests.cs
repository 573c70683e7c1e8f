// One test a job of the game, played as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Play
{
	[Fact]
	public void MainMenuFadesInAndShowsEntriesByProgress()
	{
		PlayerPrefs.SetInt("mainmenuentry", 2);
		Load("Main");
		Assert.Equal(1f, CameraFade.Instance.Alpha);
		Player.Wait(2);
		for (int i = 1; i <= 2; i++)
		{
			Assert.True(Find("MenuEntry" + i).transform.Find("Strike").gameObject.activeSelf);
			Assert.False(Find("MenuEntry" + i).transform.Find("Entry").GetComponent<BoxCollider2D>().enabled);
		}
		Assert.False(Find("MenuEntry3").transform.Find("Strike").gameObject.activeSelf);
		Assert.Null(Find("MenuEntry4"));
		Assert.True(CameraFade.Instance.Alpha < 1);
		Player.Wait(5);
		Assert.True(CameraFade.Instance == null);
	}

	[Fact]
	public void ClickingTheCurrentEntryStartsAPlayThroughOnce()
	{
		Load("Main");
		Player.Wait(2);
		Player.Key(KeyCode.Escape);
		Player.Click("Entry");
		Assert.Equal(0, PlayerPrefs.GetInt("mainmenuentry"));
		Player.Key(KeyCode.Escape);
		Player.Click("Entry");
		Player.Click("Entry");
		Assert.False(CameraFade.Instance.IsFadeIn);
		Until("level A1", 2);
		Assert.Equal(1, PlayerPrefs.GetInt("mainmenuentry"));
		Assert.Equal(1, PlayerPrefs.GetInt("sc1start"));
		Assert.Equal(1, PlayerPrefs.GetInt("PERSISTENT_COUNTER"));
	}

	[Fact]
	public void MenuWordsRewindAndResetAchievements()
	{
		Load("Main");
		Player.Type("HELLO");
		Assert.Equal(1, Count("level Main"));
		PlayerPrefs.SetInt("mainmenuentry", 3);
		Player.Type("REWIND");
		Player.Step();
		Assert.Equal(2, Count("level Main"));
		Assert.Equal(0, PlayerPrefs.GetInt("mainmenuentry"));
		SteamAchievements.Instance.UnlockAchievement(SteamAchievements.Achievement.THE_RUG);
		Player.Type("GOALSEEKER");
		Player.Step();
		Assert.Equal(3, Count("level Main"));
		Assert.False(Achieved("THE_RUG"));
	}

	[Fact]
	public void SceneA1WithThreeItemsGoesToB()
	{
		Load("A1");
		Send("A1", "A1_SHK_Enter");
		Player.Click("Owl");
		Until("audio play Owl_a");
		Player.Wait(1.1f);
		Send("A1", "A1_CUS_Enter");
		Player.Click("Chess");
		Until("audio play Chess_a");
		Assert.Equal(1, Find("AnimCustomerMoveC").GetComponent<Animator>().GetInteger("Position"));
		Send("A1", "A1_CUS_MoveC");
		Until(Saw("anim AnimCustomerMoveC Item2Variant 1") ? "audio play cus_r1c_Chess" : "audio play cus_r1_Chess", 3);
		Player.Wait(1.5f);
		Player.Click("Rug");
		Send("A1", "A1_SHK_StandUp");
		Until("audio play Rug_b");
		Until("audio play cus_r2_Rug");
		Until("audio play sk_followme");
		Until("level B");
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_I_OWL_A"));
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_I_RUG_B"));
	}

	[Fact]
	public void SceneA2WithThreeItemsGoesToB()
	{
		Load("A2");
		Player.Click("owl");
		Until("audio play owl_a");
		Assert.True(Saw("anim Customer CEnter trigger"));
		Player.Wait(1.1f);
		Player.Click("spoon");
		Until("audio play spoon_a");
		Send("A2", "CusWalkEnd");
		Until("audio play cus_r1_spoon");
		Player.Wait(1);
		Player.Click("hipflask");
		Until("audio play hipflask_b");
		Until("audio play cus_r2_hipflask");
		Until("audio play sk_followme");
		Until("level B");
	}

	[Fact]
	public void SceneBTalksAboutItemsThenTheBookLeadsToTheEnding()
	{
		PlayerPrefs.SetInt("E1_B_Intro", 3);
		Load("B");
		Assert.True(Saw("audio play Shopkeeper_WritingLOOP"));
		Assert.Equal(-8f, Find("Customer_Track1").transform.position.x);
		Send("B", "B_Cus_Walk");
		Until("audio play B_intro4_03");
		Player.Wait(1.5f);
		foreach (string item in new[] { "map", "airport", "familytree" })
		{
			Player.Click(item);
			Until("audio play " + item);
			Player.Wait(1.1f);
		}
		Assert.True(Saw("anim Customer Turn 0.75"));
		Until("anim Customer WalkDesk trigger", 3);
		Send("B", "B_Cus_Walk");
		Until("active DialogueBook true");
		Player.Wait(9);
		Assert.True(BSceneFlow.Instance.IsDialogueBookActive);
		Until("level A1_ENDING", 4);
		Assert.Equal("", GlobalSceneFlowManager.A1EndingChoice);
		Assert.Equal(0, PlayerPrefs.GetInt("E1_B_Intro"));
	}

	[Fact]
	public void SceneDFloristExchangeThenTheShop()
	{
		PlayerPrefs.SetInt("ACH_FL_RIGHT", 1);
		Load("D");
		Assert.False(Find("D").transform.Find("Florist").gameObject.activeSelf);
		Player.Wait(3);
		Player.Click("flower_left");
		Assert.True(Saw("anim Customer GoFlowerLeft trigger"));
		Send("D", "Cus_Walk_End");
		Assert.True(Find("Florist").activeSelf);
		Send("D", "Flo_Exit");
		Until("audio play flowers_left_18", 25);
		Assert.Equal(18, Count("audio play flowers_left_"));
		Until("achievement SMELL_THE_FLOWERS", 2);
		Send("D", "Cus_Walk_End");
		Player.Wait(1.6f);
		Assert.Contains(Player.Log.Last(l => l.StartsWith("audio play")), new[] { "chess_b", "guncane_b", "hipflask_b", "ivorybox_b", "necklace_b", "owl_b", "rug_b", "silverspoons_b", "spoon_b" }.Select(l => "audio play " + l));
		Player.Click("");
		Until("audio play regret", 2);
		Until("level B", 7);
	}

	[Fact]
	public void PaintingEndingStartsTheNextPlayThrough()
	{
		GlobalSceneFlowManager.A1EndingChoice = "painting";
		PlayerPrefs.SetInt("sc1start", 1);
		Resources.Add("Dialogue/ending_painting_sk04", null);
		Load("A1_ENDING");
		Until("audio play ending_painting_sk08", 10);
		Assert.True(Achieved("A1_PAINTING"));
		Until("anim Customer Leave trigger", 2);
		Send("A1_ENDING", "Cus_Door");
		Assert.True(Find("CustomerLeave").activeSelf);
		Send("A1_ENDING", "Cus_Door");
		Until("level A2", 2);
		Assert.Equal(1, PlayerPrefs.GetInt("mainmenuentry"));
	}

	[Fact]
	public void CreditsThenMenu2()
	{
		Load("C");
		Assert.True(Saw("cursor hidden"));
		Player.Wait(0.6f);
		Assert.True(Achieved("SHOP_BEDROOM"));
		Assert.True(Saw("anim Credits StartScene trigger"));
		Send("C", "fadecredits");
		Player.Step();
		Assert.Equal(1f, CameraFade.Instance.Alpha);
		Player.Wait(0.6f);
		Assert.Null(Find("C_1920x1080"));
		Assert.True(CameraFade.Instance == null);
		Send("C", "end");
		Until("level Menu2", 2);
		Assert.True(Saw("cursor shown"));
	}

	[Fact]
	public void EndMenuCompletesTheGame()
	{
		Load("Menu2");
		GameObject music = Find("SFXBackground");
		Player.Click("Menu2");
		Assert.Equal(1, PlayerPrefs.GetInt("HasGameCompleted"));
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(music != null);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndResumes()
	{
		Load("B");
		Player.Key(KeyCode.Escape);
		Assert.NotNull(Find("PauseMenu"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Saw("audio stop Shopkeeper_WritingLOOP"));
		Assert.False(Find("B").transform.Find("HitBoxes").gameObject.activeSelf);
		Player.Key(KeyCode.Escape);
		Assert.Null(Find("PauseMenu"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, Count("audio play Shopkeeper_WritingLOOP"));
		Assert.True(Find("HitBoxes").activeSelf);
		Player.Key(KeyCode.Escape);
		Player.Click("ResumeButton");
		Assert.Null(Find("PauseMenu"));
		Load("C");
		Add<PauseTest>();
		Player.Key(KeyCode.Escape);
		Player.Click("QuitButton");
		Assert.True(Player.Quitted);
	}

	[Fact]
	public void NotesShowTheLevelsTipsOneByOne()
	{
		Load("Main");
		Assert.False(Find("NotesCheck").transform.Find("NotesButton").gameObject.activeSelf);
		Load("A1");
		Player.Click("NotesButton");
		GameObject notes = Find("Notes");
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Find("HitBoxes"));
		Assert.Null(Find("Tip_B"));
		Transform tip = Find("Tip_A1").transform;
		Assert.Equal(new[] { true, false, false }, new[] { "0", "1", "2" }.Select(n => tip.Find(n).gameObject.activeSelf));
		Player.Click("Notes");
		Assert.True(tip.Find("1").gameObject.activeSelf);
		Assert.False(tip.Find("2").gameObject.activeSelf);
		Player.Click("Notes");
		Assert.True(tip.Find("2").gameObject.activeSelf);
		Player.Click("NotesResume");
		Assert.False(notes.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(Find("HitBoxes"));
		Player.Click("NotesButton");
		Player.Click("NotesButton");
		Assert.False(notes.activeSelf);
		Player.Click("NotesButton");
		Player.Key(KeyCode.Escape);
		Player.Click("PauseNotesButton");
		Assert.False(PauseMenu.IsPaused);
		Assert.False(notes.activeSelf);
	}

	[Fact]
	public void ApplyAndKeepAResolution()
	{
		Load("A1");
		Player.Key(KeyCode.Escape);
		ResEntryController[] entries = Object.FindObjectsOfType(typeof(ResEntryController)).Cast<ResEntryController>().ToArray();
		Assert.Equal(new[] { 800, 1024, 1280, 1366, 1600, 1920 }, entries.Select(e => e.ResWidth));
		Assert.Equal(6, entries.Select(e => e.transform.localPosition).Distinct().Count());
		Assert.Equal("Selected", entries[2].transform.Find("Selected").GetComponent<SpriteRenderer>().sprite.name);
		ClickOn(entries[1].gameObject);
		Assert.Null(entries[2].transform.Find("Selected").GetComponent<SpriteRenderer>().sprite);
		Player.Click("ResFullscreenCross");
		Player.Click("Apply");
		Assert.True(Saw("screen 1024x768 fullscreen"));
		Player.Wait(1.1f);
		ResKeeperChecker keeper = Find("ResoluionKeeperChecker").GetComponent<ResKeeperChecker>();
		Assert.Equal("15", keeper.SpriteTimer1.sprite.name + keeper.SpriteTimer2.sprite.name);
		Assert.Equal(0.75f, Camera.main.rect.height, 3);
		Player.Click("Keep");
		Player.Wait(16);
		Assert.Equal(1024, Screen.width);
		Assert.True(Screen.fullScreen);
		Assert.NotNull(Find("AvailableResolutions"));
	}

	[Fact]
	public void VolumeSliderSetsAndSavesTheVolume()
	{
		Load("A1");
		Player.Key(KeyCode.Escape);
		Vector3 at = Camera.main.WorldToScreenPoint(Find("VolumeSlider").transform.position);
		Player.MouseAt(new Vector3(at.x + 50, at.y - 5, 0));
		Player.Button(true);
		Player.Step();
		Assert.Equal(0.25f, AudioListener.volume, 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"), 3);
	}

	[Fact]
	public void CursorsFollowWhatThePlayerPoints()
	{
		Load("Main");
		Assert.Equal("cursor BusyCursor", Player.Log.Last(l => l.StartsWith("cursor")));
		Player.Wait(2);
		Assert.Equal("cursor NormalCursor", Player.Log.Last(l => l.StartsWith("cursor")));
		Player.Log.Clear();
		Player.Click("Entry");
		Assert.Equal(new[] { "cursor HandCursor", "cursor NormalCursor" }, Player.Log.Where(l => l.StartsWith("cursor")));
		Load("A2");
		Player.Log.Clear();
		Player.Click("owl");
		Assert.Equal(new[] { "cursor HoverCursor", "cursor TalkCursor", "cursor NormalCursor" }, Player.Log.Where(l => l.StartsWith("cursor")));
	}

	[Fact]
	public void AchievementsAreReceivedSetStoredAndReset()
	{
		SteamAchievements steam = SteamAchievements.Instance;
		Load("C");
		Assert.True(Saw("log Received stats and achievements from Steam"));
		Player.Wait(0.6f);
		Assert.True(Saw("achievement SHOP_BEDROOM"));
		Assert.True(Saw("stats stored"));
		Assert.True(steam.m_Achievements.Single(a => a.m_eAchievementID == SteamAchievements.Achievement.SHOP_BEDROOM).m_bAchieved);
		steam.ResetAchievements();
		Assert.False(Achieved("SHOP_BEDROOM"));
		Assert.All(steam.m_Achievements, a => Assert.False(a.m_bAchieved));
	}

	[Fact]
	public void TimedUnlockWaitsItsTime()
	{
		Load("C");
		UnlockAchievement unlock = Add<UnlockAchievement>();
		unlock.TriggerAchievement = SteamAchievements.Achievement.THE_RUG;
		unlock.WaitTime = 2;
		Player.Wait(1.9f);
		Assert.False(Achieved("THE_RUG"));
		Player.Wait(0.2f);
		Assert.True(Achieved("THE_RUG"));
	}

	[Fact]
	public void ConversationPrototypeSwitchesObjectsInOrder()
	{
		Load("C");
		ObjectStates states = Add<ObjectStates>();
		states.CUS_Walk.SetActive(true);
		states.MIL_TalkWrite.SetActive(true);
		Add<ObjectStateNotifier>().NotifyNextObjectState();
		Assert.True(states.CUS_Talk.activeSelf);
		Player.Step();
		Assert.False(states.CUS_Walk.activeSelf);
		Player.Wait(0.5f);
		Assert.True(states.MIL_Talk.activeSelf);
		Player.Wait(3);
		Assert.Equal(new[] { true, false, false, true, false, false },
			new[] { states.CUS_Talk, states.CUS_Walk, states.MIL_Talk, states.MIL_TalkWrite, states.MIL_Gest_CC, states.MIL_Gest_DD }.Select(o => o.activeSelf));
		Add<AnimToggle>().PlayNext();
		Assert.True(states.CUS_Talk.activeSelf);
	}

	[Fact]
	public void SmallBehaviours()
	{
		Load("A1");
		MovePlayer mover = Add<MovePlayer>();
		Player.Wait(1);
		Assert.Equal(-0.2f, mover.transform.position.x, 2);
		Add<PlayAnimCombo>();
		Player.Step();
		Assert.True(Saw("anim Anim1 play New Animation") && Saw("anim Anim2 play New Animation"));
		MouseClickAnimation swap = Add<MouseClickAnimation>();
		swap.DisableAnimation.SetActive(true);
		Player.Click("Owl");
		Assert.True(swap.StartAnimation.activeSelf);
		Assert.False(swap.DisableAnimation.activeSelf);
		Load("C");
		Add<GameManager>();
		Player.Key(KeyCode.Escape);
		Assert.True(Player.Quitted);
	}

	[Fact]
	public void TalkingMovesTheMouthAndAClickSkipsTheLine()
	{
		AudioClip clip = AudioClip.Create("rug_a", 88200, 1, 44100, false);
		clip.SetData(Enumerable.Repeat(0.5f, 44100).ToArray(), 0);
		Resources.Add("Dialogue/rug_a", clip);
		Load("A2");
		Player.Click("rug");
		Assert.True(Saw("anim ShopKeeper Talk true"));
		Assert.True(Saw("anim ShopKeeper TalkPause false"));
		Player.Wait(1.1f);
		Assert.True(Saw("anim ShopKeeper TalkPause true"));
		Assert.True(Saw("cursor TalkCursor"));
		Player.Click("");
		Player.Wait(0.1f);
		Assert.True(Saw("audio stop rug_a"));
		Assert.Equal("anim ShopKeeper Talk false", Player.Log.Last(l => l.StartsWith("anim ShopKeeper")));
	}
}
