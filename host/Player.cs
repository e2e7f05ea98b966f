// The start: does the Unity player's part. It loads the first scene, runs frames, takes taps
// ("<GameObject name> <method> [argument]") from standard input and prints the screen.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
	const int MinFrames = 60, MaxFrames = 1200;

	static void Main()
	{
		Application.LoadLevel("TitleScene");
		Settle();
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			var parts = line.Split(' ', 3);
			if (parts.Length < 2)
			{
				Console.WriteLine("usage: <GameObject name> <method> [argument]");
				continue;
			}
			if (!Tap(parts[0], parts[1], parts.Length == 3 ? parts[2] : null))
			{
				Console.WriteLine("no such object: " + parts[0]);
				continue;
			}
			Settle();
			Console.Write(Screen());
		}
	}

	/// <summary>Sends the message a wired button would send to the named object.</summary>
	public static bool Tap(string name, string method, string argument = null)
	{
		var target = Find(name);
		if (target == null) return false;
		if (argument != null) target.SendMessage(method, Argument(argument), SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// What a wired button would pass: a number, a flag, an object of the scene by name, or the text itself.
	static object Argument(string text)
	{
		if (int.TryParse(text, out int i)) return i;
		if (float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(text, out bool b)) return b;
		// "\b" types a backspace, as the keyboard's key does.
		return (object)Find(text) ?? text.Replace("\\b", "\b");
	}

	/// <summary>The named object; "name#N" is the N-th active object of that name, in the order the screen prints them.</summary>
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int n)) return GameObject.Find(name);
		name = name.Substring(0, hash);
		var named = Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Where(t => t.name == name);
		return named.Skip(n - 1).FirstOrDefault()?.gameObject;
	}

	static IOrderedEnumerable<Transform> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.name);
	}

	/// <summary>Runs frames until nothing is pending, or the bound is reached; at least as long as a player
	/// takes to tap again, so that fades and slides have ended.</summary>
	public static void Settle()
	{
		for (int i = 0; i < MaxFrames && (i < MinFrames || PlayerLoop.Pending); i++) PlayerLoop.Step();
	}

	/// <summary>What the renderer would show: each active label's text and each active sprite's name, by name path.</summary>
	public static string Screen()
	{
		var screen = new StringBuilder("=== " + Application.loadedLevelName + " ===\n");
		foreach (var root in Roots()) Print(root, root.name, screen);
		return screen.AppendLine().ToString();
	}

	static void Print(Transform t, string path, StringBuilder screen)
	{
		if (!t.gameObject.activeInHierarchy) return;
		var label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) screen.AppendLine(path + ": " + label.text);
		var sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) screen.AppendLine(path + " [" + sprite.spriteName + "]");
		for (int i = 0; i < t.childCount; i++)
		{
			var child = t.GetChild(i);
			Print(child, path + "/" + child.name, screen);
		}
	}
}
