// The start: does the Unity player's part. It loads the first scene, runs frames, takes taps
// ("<GameObject name> <method> [argument]") from standard input and prints the screen.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	const int MaxFrames = 1200;

	static void Main()
	{
		Application.LoadLevel("TitleScene");
		Settle();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			var parts = line.Split(' ', 3);
			var target = GameObject.Find(parts[0]);
			if (target == null || parts.Length < 2)
			{
				Console.WriteLine(target == null ? "no such object: " + parts[0] : "usage: <GameObject name> <method> [argument]");
				continue;
			}
			if (parts.Length == 3) target.SendMessage(parts[1], parts[2], SendMessageOptions.DontRequireReceiver);
			else target.SendMessage(parts[1], SendMessageOptions.DontRequireReceiver);
			Settle();
			Print();
		}
	}

	// Runs frames until nothing is pending, or the bound is reached.
	static void Settle()
	{
		for (int i = 0; i < MaxFrames && (i < 2 || PlayerLoop.Pending); i++) PlayerLoop.Step();
	}

	// What the renderer would show: each active label's text and each active sprite's name, by name path.
	static void Print()
	{
		Console.WriteLine("=== " + Application.loadedLevelName + " ===");
		var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.name);
		foreach (var root in roots) Print(root, root.name);
		Console.WriteLine();
	}

	static void Print(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy) return;
		var label = t.GetComponent<UILabel>();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine(path + ": " + label.text);
		var sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) Console.WriteLine(path + " [" + sprite.spriteName + "]");
		for (int i = 0; i < t.childCount; i++)
		{
			var child = t.GetChild(i);
			Print(child, path + "/" + child.name);
		}
	}
}
