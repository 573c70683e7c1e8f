// Plays Unity's part: builds each level's objects as the game's Unity scenes hold them (the scenes are not
// among the scripts), and the pause menu prefab. Art is missing: textures and sprites are blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	static readonly Dictionary<string, Type> LevelScripts = new Dictionary<string, Type>
	{
		{ "Main", typeof(MainMenuController) }, { "A1", typeof(A1SceneFlow) }, { "A2", typeof(A2SceneFlow) },
		{ "B", typeof(BSceneFlow) }, { "C", typeof(CSceneFlow) }, { "D", typeof(DSceneFlow) },
		{ "A1_ENDING", typeof(A1EndingSceneFlow) }, { "Menu2", typeof(Menu2Entry) },
	};

	static readonly Dictionary<string, string[]> Items = new Dictionary<string, string[]>
	{
		{ "A1", new[] { "Chess", "Necklace", "Spoon", "Owl", "Hipflask", "Rug", "Ivorybox", "Silverspoons", "Guncane" } },
		{ "A2", new[] { "owl", "chess", "spoon", "hipflask", "rug", "clock", "ship", "diadem" } },
		{ "B", new[] { "airport", "diadem", "map", "decanter", "familytree", "clock", "painting" } },
		{ "D", new[] { "flower_left", "flower_right" } },
	};

	static int spot;

	public static void Setup()
	{
		Player.Build = Build;
	}

	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	// a collider, at a place of its own for the mouse
	static GameObject Hit(GameObject go)
	{
		go.AddComponent<BoxCollider2D>();
		go.transform.position = new Vector3(2 * spot++, 20, 0);
		return go;
	}

	static Sprite[] Digits()
	{
		return Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
	}

	static Texture2D Blank(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}

	// A script on an object of that name; each public object field gets a new object named after the field.
	public static MonoBehaviour Script(Type type, string name)
	{
		GameObject go = Obj(name, null);
		MonoBehaviour script = (MonoBehaviour)go.AddComponent(type);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(GameObject))
			{
				GameObject field = Obj(f.Name, go.transform, false);
				field.AddComponent<Animator>();
				f.SetValue(script, field);
			}
			else if (f.FieldType == typeof(Animator))
				f.SetValue(script, Obj(f.Name, go.transform).AddComponent<Animator>());
		return script;
	}

	static void Build(string level)
	{
		if (Resources.Load("Prefabs/PauseMenu") == null)
			Resources.Add("Prefabs/PauseMenu", PauseMenuPrefab());

		GameObject cam = Obj("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraAspectRatio>();
		CursorController cursor = Obj("CursorController", null).AddComponent<CursorController>();
		cursor.NormalCursor = Blank("NormalCursor");
		cursor.HoverCursor = Blank("HoverCursor");
		cursor.BusyCursor = Blank("BusyCursor");
		cursor.TalkCursor = Blank("TalkCursor");
		cursor.HandCursor = Blank("HandCursor");
		Obj("DialogueController", null).AddComponent<AudioSource>().gameObject.AddComponent<DialogueController>();
		Obj("SFXController", null).AddComponent<AudioSource>().gameObject.AddComponent<SFXController>();

		GameObject notes = Hit(Obj("Notes", null, false));
		NotesDisplay display = notes.AddComponent<NotesDisplay>();
		display.SceneRoot = Obj("Tips", notes.transform).transform;
		display.TipScenes = new[] { "A1", "A2", "B", "D" }.Select(l => Obj("Tip_" + l, display.SceneRoot)).ToArray();
		foreach (GameObject tip in display.TipScenes)
			for (int n = 0; n < 3; n++) Obj(n.ToString(), tip.transform);
		Hit(Obj("NotesResume", notes.transform)).AddComponent<NotesResume>();
		NotesCheck check = Obj("NotesCheck", null).AddComponent<NotesCheck>();
		check.NotesButton = Hit(Obj("NotesButton", check.transform, false));
		check.NotesButton.AddComponent<NotesPauseButton>().NotesObject = notes;

		if (!LevelScripts.ContainsKey(level))
			return;
		MonoBehaviour flow = Script(LevelScripts[level], level);
		if (Items.ContainsKey(level))
		{
			Transform hitboxes = Obj("HitBoxes", flow.transform).transform;
			foreach (string item in Items[level])
			{
				GameObject box = Hit(Obj(item, hitboxes));
				box.tag = "Item";
				box.AddComponent<HitBox>();
			}
		}

		switch (level)
		{
			case "Main":
				MainMenuController menu = (MainMenuController)flow;
				menu.MenuEntries = new GameObject[5];
				for (int i = 0; i < 5; i++)
				{
					menu.MenuEntries[i] = Obj("MenuEntry" + (i + 1), flow.transform, false);
					Hit(Obj("Entry", menu.MenuEntries[i].transform)).AddComponent<MenuEntry>().Message = "Entry" + (i + 1);
					Obj("Strike", menu.MenuEntries[i].transform);
				}
				menu.BackgroundSFX.name = "SFXBackground";
				menu.BackgroundSFX.transform.parent = null;
				menu.BackgroundSFX.SetActive(true);
				break;
			case "B":
				BSceneFlow b = (BSceneFlow)flow;
				Obj("Customer_Track1", b.Customer.transform);
				Customer_SceneB customer = Obj("Customer_SceneB", null).AddComponent<Customer_SceneB>();
				customer.CustomerEnterPosition = new Vector3(-8, -3, 0);
				customer.CustomerDeskPosition = new Vector3(-2, -3, 0);
				Hit(b.DialogueBook).AddComponent<DialogueBookController>();
				break;
			case "C":
				Obj("C_1920x1080", null);
				break;
			case "D":
				DSceneFlow d = (DSceneFlow)flow;
				d.FloristHead.transform.parent = d.Florist.transform;
				d.FloristHead.SetActive(true);
				break;
			case "A1_ENDING":
				((A1EndingSceneFlow)flow).CustomerLeave.gameObject.SetActive(false);
				break;
			case "Menu2":
				Hit(flow.gameObject);
				Obj("SFXBackground", null);
				break;
		}
	}

	static GameObject PauseMenuPrefab()
	{
		GameObject root = Obj("PauseMenu", null);
		PauseMenu menu = root.AddComponent<PauseMenu>();
		menu.ResumeButton = Hit(Obj("ResumeButton", root.transform));
		menu.ResumeButton.AddComponent<PauseResume>();
		menu.QuitButton = Hit(Obj("QuitButton", root.transform));
		menu.QuitButton.AddComponent<PauseQuit>();
		MenuSlider slider = Obj("VolumeSlider", root.transform).AddComponent<MenuSlider>();
		slider.SettingName = "Volume";
		slider.transform.position = new Vector3(-6, 2, 0);
		NotesPauseButton notes = Hit(Obj("PauseNotesButton", root.transform)).AddComponent<NotesPauseButton>();
		notes.IsPauseMenu = true;
		notes.NotesObject = Obj("Notes", root.transform, false);

		ResManager res = Obj("ResManager", root.transform).AddComponent<ResManager>();
		GameObject entry = Hit(Obj("ResEntry", null));
		ResEntryController entryController = entry.AddComponent<ResEntryController>();
		entryController.SpriteNumbers = Digits();
		entryController.SpriteSelected = new Sprite { name = "Selected" };
		foreach (string part in new[] { "Selected", "W1", "W2", "W3", "W4", "H1", "H2", "H3", "H4" })
			Obj(part, entry.transform).AddComponent<SpriteRenderer>();
		Resources.Add("Prefabs/ResEntry", entry);
		res.ResEntryPrefab = entry;
		res.ButtonPrefab = Obj("FullscreenButton", null);
		ResFullscreenChecker cross = Hit(Obj("ResFullscreenCross", res.ButtonPrefab.transform)).AddComponent<ResFullscreenChecker>();
		cross.gameObject.AddComponent<SpriteRenderer>();
		cross.FullscreenSprite = new Sprite { name = "Cross" };
		Resources.Add("Prefabs/FullscreenButton", res.ButtonPrefab);
		res.ResRoot = Obj("ResRoot", res.transform).transform;
		res.ResRoot.position = new Vector3(0, -20, 0);
		res.AvailableResolutions = Obj("AvailableResolutions", res.transform);
		Hit(Obj("Apply", res.AvailableResolutions.transform)).AddComponent<ResActionButtons>().ResAction = ResActionType.APPLY_BUTTON;
		GameObject keeper = res.ResolutionKeeperChecker = Obj("ResoluionKeeperChecker", res.transform, false);
		ResKeeperChecker checker = keeper.AddComponent<ResKeeperChecker>();
		checker.Numbers = Digits();
		checker.SpriteTimer1 = Obj("SpriteTimer1", keeper.transform).AddComponent<SpriteRenderer>();
		checker.SpriteTimer2 = Obj("SpriteTimer2", keeper.transform).AddComponent<SpriteRenderer>();
		Hit(Obj("Keep", keeper.transform)).AddComponent<ResActionButtons>().ResAction = ResActionType.KEEP_BUTTON;
		Hit(Obj("Cancel", keeper.transform)).AddComponent<ResActionButtons>().ResAction = ResActionType.CANCEL_BUTTON;
		return root;
	}
}
