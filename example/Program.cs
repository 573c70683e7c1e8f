// Starts the game as Unity would, at level Main, and plays it with typed commands, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click [NAME] | key NAME | type TEXT | send OBJECT METHOD [ARG] | wait SECONDS | load LEVEL | add SCRIPT";

	public static void Main()
	{
		Levels.Setup();
		Player.Load("Main");
		string line;
		while (!Player.Quitted && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1] : "";
			try
			{
				switch (w.Length > 0 ? w[0] : "")
				{
					case "click":
						if (!Player.Click(arg) && arg != "") Console.WriteLine("nothing clickable at " + arg);
						break;
					case "key":
						Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
						break;
					case "type":
						Player.Type(arg);
						break;
					case "send":
						string[] s = arg.Split(' ');
						GameObject target = GameObject.Find(s[0]);
						if (target == null) Console.WriteLine("no object " + s[0]);
						else target.SendMessage(s[1], s.Length > 2 ? s[2] : null);
						Player.Step();
						break;
					case "wait":
						Player.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
						break;
					case "load":
						Application.LoadLevel(arg);
						Player.Step();
						break;
					case "add":
						Type type = typeof(PauseMenu).Assembly.GetType(arg);
						Player.Spawn(() => Levels.Script(type, arg));
						Player.Step();
						break;
					default:
						Console.WriteLine(Help);
						break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message + "\n" + Help);
			}
		}
		PlayerPrefs.Save();
	}
}
