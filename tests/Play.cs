// Plays the game in the stand-in player, through the example's levels, with fresh static state for each test.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected Play()
	{
		Console.SetOut(TextWriter.Null);
		Levels.Setup();
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "antique-shop-tests", "prefs");
		PlayerPrefs.DeleteAll();
		Screen.SetResolution(1280, 720, false);
		Player.Reset();
		Steamworks.SteamUserStats.ResetAllStats(true);
		typeof(SteamAchievements).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PauseMenu.IsPaused = false;
		PauseMenu.WasSFXActive = false;
		MainMenuController.FromStart = true;
		GlobalSceneFlowManager.A1EndingChoice = string.Empty;
		AudioListener.volume = 1;
		UnityEngine.Random.seed = 1;
	}

	protected static bool Saw(string line) { return Player.Log.Contains(line); }
	protected static int Count(string start) { return Player.Log.Count(l => l.StartsWith(start)); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static bool Achieved(string name) { bool a; Steamworks.SteamUserStats.GetAchievement(name, out a); return a; }

	protected static void Load(string level)
	{
		Player.Load(level);
		Player.Step();
	}

	protected static void Send(string obj, string arg, string method = "EventAnimationEnd")
	{
		Find(obj).SendMessage(method, arg);
		Player.Step();
	}

	// Steps until a line that starts so shows, at most the given seconds.
	protected static void Until(string line, float seconds = 30)
	{
		for (int i = 0; i < seconds / Player.FrameTime && Count(line) == 0; i++) Player.Step();
		Assert.True(Count(line) > 0, "no " + line + " in:\n" + string.Join("\n", Player.Log));
	}

	protected static void ClickOn(GameObject go)
	{
		Player.MouseAt(Camera.main.WorldToScreenPoint(go.transform.position));
		Player.Step();
		Player.Button(true);
		Player.Step();
		Player.Button(false);
		Player.Step();
	}

	protected static T Add<T>() where T : MonoBehaviour
	{
		T script = null;
		Player.Spawn(() => script = (T)Levels.Script(typeof(T), typeof(T).Name));
		return script;
	}
}
