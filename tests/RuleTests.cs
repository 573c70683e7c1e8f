// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	[Fact]
	public void AchievementProgressRules()
	{
		SteamAchievements steam = SteamAchievements.Instance;
		steam.SetProgressForFlower("left");
		Assert.False(Achieved("SMELL_THE_FLOWERS"));
		steam.SetProgressForFlower("right");
		Assert.True(Achieved("SMELL_THE_FLOWERS"));

		steam.SetProgressIgnoringCustomer("A1");
		steam.SetProgressIgnoringCustomer("A2");
		Assert.False(Achieved("IGNORANCE_IS_BLISS"));
		steam.SetProgressIgnoringCustomer("D");
		Assert.True(Achieved("IGNORANCE_IS_BLISS"));

		steam.SetProgressBedroom();
		Assert.True(Achieved("SHOP_BEDROOM"));
		steam.ResetAchievements();
		steam.SetProgressBedroom();
		Assert.False(Achieved("SHOP_BEDROOM"));

		for (int i = 0; i < 9; i++) steam.SetProgressForPersistance();
		Assert.False(Achieved("PERSISTENCE"));
		steam.SetProgressForPersistance();
		Assert.True(Achieved("PERSISTENCE"));

		steam.SetProgressForShop("A1", "Rug_B");
		Assert.False(Achieved("THE_RUG"));
		string[] all = { "Owl", "Spoon", "Ivorybox", "Chess", "Rug", "Necklace", "Guncane", "Hipflask", "Silverspoons", "Diadem", "Ship", "Clock" };
		foreach (string item in all.Take(11)) steam.SetProgressForShop("A2", item + "_A");
		Assert.True(Achieved("THE_RUG"));
		Assert.False(Achieved("SHOP_SCOUT"));
		steam.SetProgressForShop("A2", "Clock_A");
		Assert.True(Achieved("SHOP_SCOUT"));

		string[] pickups = all.Except(new[] { "Rug", "Diadem", "Ship", "Clock" }).ToArray();
		foreach (string item in pickups.Skip(1)) steam.SetProgressForShop("A1", item + "_B");
		Assert.False(Achieved("SHOP_CONQUISTADOR"));
		steam.SetProgressForShop("A1", pickups[0] + "_B");
		Assert.True(Achieved("SHOP_CONQUISTADOR"));
	}

	[Fact]
	public void MenuProgressIsCappedAndStruckEntriesDoNothing()
	{
		PlayerPrefs.SetInt("mainmenuentry", 7);
		Load("Main");
		Player.Wait(2);
		Assert.Equal(4, PlayerPrefs.GetInt("mainmenuentry"));
		Assert.False(Find("MenuEntry5").transform.Find("Strike").gameObject.activeSelf);
		ClickOn(Find("MenuEntry1").transform.Find("Entry").gameObject);
		Player.Wait(1.5f);
		Assert.Equal(4, PlayerPrefs.GetInt("mainmenuentry"));
		Assert.Equal(1, Count("level"));

		PlayerPrefs.SetInt("HasGameCompleted", 1);
		Load("Main");
		Assert.NotNull(Find("SpecialEntry"));
		Assert.Null(Find("MenuEntry1"));
	}

	[Fact]
	public void PlayThroughsRotateAmongA1A2AndD()
	{
		foreach (int[] start in new[] { new[] { 1, 1 }, new[] { 2, 2 }, new[] { 3, 0 }, new[] { -4, 0 } })
		{
			PlayerPrefs.SetInt("sc1start", start[0]);
			GlobalSceneFlowManager.StartGame();
			Player.Step();
			Assert.Equal(GlobalSceneFlowManager.Scene1Levels[start[1]], Application.loadedLevelName);
			Assert.Equal(start[1] + 1, PlayerPrefs.GetInt("sc1start"));
		}
		PlayerPrefs.SetInt("sc1start", 2);
		Load("Main");
		Player.Wait(2);
		Player.Click("Entry");
		Until("level D", 2);
		Assert.Equal(3, PlayerPrefs.GetInt("sc1start"));
	}

	[Fact]
	public void A1TimeOutsLeaveOrTalkAboutARandomItem()
	{
		Load("A1");
		Send("A1", "A1_SHK_Enter");
		Player.Wait(10.5f);
		Assert.True(Find("AnimCustomerEnter").activeSelf);
		Send("A1", "A1_CUS_Enter");
		Player.Wait(10.5f);
		Assert.True(Find("AnimCustomerLeave").activeSelf);
		Until("level A2", 4);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_CUS_A1"));

		Player.Log.Clear();
		Load("A1");
		Send("A1", "A1_SHK_Enter");
		Player.Wait(10.5f);
		Send("A1", "A1_CUS_Enter");
		Player.Click("Owl");
		Send("A1", "A1_CUS_MoveC");
		Until("audio play cus_r1", 3);
		Player.Wait(16.5f);
		Until("anim AnimShopKeeperSit StandUp trigger", 1);
		Send("A1", "A1_SHK_StandUp");
		string line = Player.Log.Last(l => l.StartsWith("audio play"));
		Assert.EndsWith("_b", line);
		Until("audio play cus_r2_" + line.Substring(11, line.Length - 13), 2);
	}

	[Fact]
	public void A2SpecialItemTurnsHotSpotsOffNoSecondItemLeadsToDAndNoThirdItemPicksAnother()
	{
		Load("A2");
		Player.Wait(10.5f);
		Player.Click("clock");
		Assert.Equal(1, Find("Customer").GetComponent<Animator>().GetInteger("Position"));
		Assert.False(Player.Click("owl"));
		Send("A2", "CusWalkEnd");
		foreach (string line in new[] { "clockpaintingdiadem_b_01", "clockpaintingdiadem_b_02", "clockpaintingdiadem_b_03", "sk_followme" })
			Until("audio play " + line, 2);
		Until("level B", 3);
		Assert.False(Saw("audio play owl_a"));

		Load("A2");
		Player.Wait(21);
		Assert.True(Saw("anim Customer CLeave trigger"));
		Send("A2", "CusLeave");
		Until("level D", 3);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_CUS_A2"));

		Player.Log.Clear();
		Load("A2");
		Player.Click("owl");
		Player.Wait(1.1f);
		Player.Click("spoon");
		Send("A2", "CusWalkEnd");
		Until("audio play cus_r1_spoon", 3);
		Until("audio play sk_followme", 20);
		Assert.False(Saw("audio play spoon_b"));
	}

	[Fact]
	public void BIntroRotatesASpecialItemEndsEarlyAndTheClockWalkKills()
	{
		PlayerPrefs.SetInt("E1_B_Intro", 1);
		Load("B");
		Assert.Equal(2, PlayerPrefs.GetInt("E1_B_Intro"));
		Send("B", "B_Cus_Walk");
		Until("audio play B_intro2_03", 3);
		Player.Wait(1.1f);
		Player.Click("clock");
		Until("anim Customer WalkDesk trigger", 2);
		Send("B", "B_Cus_Walk");
		Until("audio play B_intro2_segue_02", 3);
		Until("active DialogueBook true", 2);
		BSceneFlow.Instance.DoClockWalk = true;
		Send("B", null, "MIL_PlayCig");
		Player.Wait(11);
		Assert.True(BSceneFlow.Instance.IsDialogueBookActive);
		Send("B", "CigScratchEnd");
		Player.Click("DialogueBook");
		Assert.False(BSceneFlow.Instance.IsDialogueBookActive);
		Assert.True(Saw("anim Customer WalkClock trigger"));
		Send("B", "ClockEnd");
		Until("audio play D_Clock_Murder", 1);
		Until("level A1_ENDING", 3);
		Assert.Equal("ClockFatal", GlobalSceneFlowManager.A1EndingChoice);
	}

	[Fact]
	public void EndingChoicesPickTheirExchange()
	{
		foreach (string[] c in new[] { new[] { "diadem", "ending_diadem_", "A1_DIADEM", "A1" }, new[] { "clock", "ending_clock_1_", "A1_CLOCK", "A2" },
			new[] { "", "ending_clock_2_sk07", null, "D" }, new[] { "ClockFatal", "ending_clock_2_cus06", null, "C" } })
		{
			Player.Log.Clear();
			GlobalSceneFlowManager.A1EndingChoice = c[0];
			Load("A1_ENDING");
			Until("audio play " + c[1], 10);
			if (c[2] != null) Assert.True(Achieved(c[2]));
			Until("anim Customer Leave trigger", 10);
			Send("A1_ENDING", "Cus_Door");
			Send("A1_ENDING", "Cus_Door");
			Player.Wait(1.2f);
			Assert.Equal(c[3], Application.loadedLevelName);
		}
		Assert.False(Saw("audio play ending_clock_2_sk07"));
	}

	[Fact]
	public void NotesAndPauseHoldTheSceneAndResumeIt()
	{
		Load("B");
		GameObject hitboxes = Find("HitBoxes");
		Send("B", "B_Cus_Walk");
		Until("audio play B_intro1_01", 1);
		Player.Click("NotesButton");
		Assert.True(Saw("audio stop B_intro1_01") && Saw("audio stop Shopkeeper_WritingLOOP"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(hitboxes.activeSelf);
		Player.Wait(2);
		Assert.False(Saw("audio play B_intro1_02"));
		Player.Key(KeyCode.Escape);
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("Notes"));
		Assert.False(hitboxes.activeSelf);
		Player.Click("ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(hitboxes.activeSelf);
		Assert.Equal(2, Count("audio play Shopkeeper_WritingLOOP"));
		Until("audio play B_intro1_02", 1);
	}

	[Fact]
	public void ResolutionCancelAndCountdownEndGoBackAndApplyKeepsAnUnlistedSize()
	{
		Load("A1");
		Player.Key(KeyCode.Escape);
		for (int round = 0; round < 2; round++)
		{
			ClickOn(Object.FindObjectsOfType(typeof(ResEntryController)).Cast<ResEntryController>().First().gameObject);
			Player.Click("Apply");
			Assert.Equal(800, Screen.width);
			Player.Wait(1.1f);
			if (round == 0)
				Player.Click("Cancel");
			else
			{
				Player.Wait(10);
				ResKeeperChecker keeper = Find("ResoluionKeeperChecker").GetComponent<ResKeeperChecker>();
				Assert.Equal("05", keeper.SpriteTimer1.sprite.name + keeper.SpriteTimer2.sprite.name);
				Player.Wait(5);
			}
			Player.Wait(1);
			Assert.Equal(1280, Screen.width);
			Assert.Equal(1f, Camera.main.rect.width);
			Assert.Null(Find("ResoluionKeeperChecker"));
			Assert.NotNull(Find("AvailableResolutions"));
			Assert.Equal(0f, Time.timeScale);
		}
		Screen.SetResolution(1000, 700, false);
		Player.Key(KeyCode.Escape);
		Player.Key(KeyCode.Escape);
		Player.Click("ResFullscreenCross");
		Player.Click("Apply");
		Assert.True(Saw("screen 1000x700 fullscreen"));
	}
}
