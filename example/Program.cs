// Starts the game as Unity would, at level Main, and plays it with typed commands, one a line.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click [NAME [N]] | slide NAME PIXELS | set OBJECT FIELD VALUE | key NAME | type TEXT | send OBJECT METHOD [ARG] | wait SECONDS | load LEVEL | add SCRIPT";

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
						int n, cut = arg.LastIndexOf(' ');
						if (cut < 0 || !int.TryParse(arg.Substring(cut + 1), out n)) { n = 1; cut = arg.Length; }
						if (!Player.Click(arg.Substring(0, cut), n) && arg != "") Console.WriteLine("nothing clickable at " + arg);
						break;
					case "slide":
						string[] d = arg.Split(' ');
						GameObject slider = GameObject.Find(d[0]);
						if (slider == null) { Console.WriteLine("no object " + d[0]); break; }
						Vector3 at = Camera.main.WorldToScreenPoint(slider.transform.position);
						Player.MouseAt(new Vector3(at.x + float.Parse(d[1], CultureInfo.InvariantCulture), at.y - 5, 0));
						Player.Button(true);
						Player.Step();
						Player.Button(false);
						Player.Step();
						break;
					case "set":
						string[] f = arg.Split(' ', 3);
						GameObject holder = GameObject.Find(f[0]);
						FieldInfo field = null;
						MonoBehaviour script = holder == null ? null : Array.Find(holder.GetComponents<MonoBehaviour>(), m => (field = m.GetType().GetField(f[1])) != null);
						if (holder == null) Console.WriteLine("no object " + f[0]);
						else if (script == null) Console.WriteLine("no field " + f[1] + " on " + f[0]);
						else field.SetValue(script, Convert.ChangeType(f[2], field.FieldType, CultureInfo.InvariantCulture));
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
