// The start: does the host's part. Loads "Login", runs frames continuously and takes typed commands:
// click PATH, type PATH TEXT, drag PATH DX, show [PATH], wait SECONDS, quit. PATH is the object's path of names from its root;
// NAME#N in any part of it picks the N-th (from 0) of several objects of that name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main()
	{
		Scenes.Register();
		EngineHost.LoadScene("Login");
		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		while (true)
		{
			string line = null;
			int frame = Time.frameCount;
			EngineHost.RunUntil(() => Time.frameCount > frame && commands.TryTake(out line), float.MaxValue);
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string rest = line.Trim().Substring(words[0].Length).Trim();	// a PATH with spaces (click, drag, show)
			try
			{
				switch (words[0])
				{
					case "click": EngineHost.Click(Find(rest)); break;
					case "type": EngineHost.Type(Find(words[1]), words.Length > 2 ? words[2] : ""); break;
					case "drag":
						int at = rest.LastIndexOf(' ');
						Drag(Find(rest.Substring(0, at)), float.Parse(rest.Substring(at + 1), CultureInfo.InvariantCulture));
						break;
					case "show":
						foreach (GameObject go in rest.Length > 0 ? new[] { Find(rest) } : EngineHost.GetRootObjects())
							Show(go, "");
						break;
					case "wait": EngineHost.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "quit": return;
					default: Console.WriteLine("commands: click PATH | type PATH TEXT | drag PATH DX | show [PATH] | wait SECONDS | quit"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(words[0] + ": " + e.Message);
			}
		}
	}

	// Each part of the path is NAME or NAME#N, the N-th (from 0) active object of that name under the one before.
	static GameObject Find(string path)
	{
		GameObject go = null;
		foreach (string part in path.Trim('/').Split('/'))
		{
			string[] name = part.Split('#');
			int n = name.Length > 1 ? int.Parse(name[1]) : 0;
			GameObject next = null;
			foreach (GameObject child in go == null ? EngineHost.GetRootObjects() : Children(go))
				if (next == null && child.name == name[0] && child.activeInHierarchy && n-- == 0)
					next = child;
			if ((go = next) == null)
				throw new ArgumentException("no active object " + path);
		}
		return go;
	}

	static IEnumerable<GameObject> Children(GameObject go)
	{
		foreach (Transform child in go.transform)
			yield return child.gameObject;
	}

	// A drag as NGUI sends it: the press, one move of DX across, the release.
	static void Drag(GameObject go, float dx)
	{
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(dx, 0), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	// One line per active object: its name, then each Text, UILabel, InputField and Image on it.
	static void Show(GameObject go, string indent)
	{
		if (!go.activeInHierarchy)
			return;
		string line = indent + go.name;
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text t) line += " [Text \"" + t.text + "\"]";
			else if (c is UILabel l) line += " [UILabel \"" + l.text + "\"]";
			else if (c is InputField f) line += " [InputField \"" + f.text + "\"]";
			else if (c is Image i) line += " [Image" + (i.sprite != null ? " " + i.sprite.name : "") + "]";
		}
		Console.WriteLine(line);
		foreach (Transform child in go.transform)
			Show(child.gameObject, indent + "  ");
	}
}
