// The start: does the host's part. Loads "Login", runs frames continuously and takes typed commands:
// click PATH, type PATH TEXT, show [PATH], wait SECONDS, quit. PATH is the object's path of names from its root; PATH#N
// picks the N-th (from 0) of several objects of that name.
using System;
using System.Collections.Concurrent;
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
			try
			{
				switch (words[0])
				{
					case "click": EngineHost.Click(Find(words[1])); break;
					case "type": EngineHost.Type(Find(words[1]), words.Length > 2 ? words[2] : ""); break;
					case "show":
						foreach (GameObject go in words.Length > 1 ? new[] { Find(words[1]) } : EngineHost.GetRootObjects())
							Show(go, "");
						break;
					case "wait": EngineHost.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "quit": return;
					default: Console.WriteLine("commands: click PATH | type PATH TEXT | show [PATH] | wait SECONDS | quit"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(words[0] + ": " + e.Message);
			}
		}
	}

	static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('#');	// PATH#N: the N-th (from 0) object of that name under its parent
		GameObject go = GameObject.Find("/" + parts[0]);
		if (go != null && parts.Length > 1)
		{
			int n = int.Parse(parts[1]);
			string name = go.name;
			Transform parent = go.transform.parent;
			go = null;
			foreach (Transform child in parent)
				if (go == null && child.name == name && child.gameObject.activeInHierarchy && n-- == 0)
					go = child.gameObject;
		}
		if (go == null)
			throw new ArgumentException("no active object " + path);
		return go;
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
