// The start: `dotnet run --project host [commands-file]`. Reads commands, one a line, from the file or
// standard input: wait SECONDS, click NAME, key escape. Prints the game's log as it comes and a status
// line after each command. PlayerPrefs live in player.prefs.txt in the working folder.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public const string PrefsFile = "player.prefs.txt";

	public static int Main(string[] args)
	{
		Engine.UsePrefs(PrefsFile);
		var scene = Scene.Build();
		Engine.Frame();
		Console.WriteLine(scene.Status());
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			var words = line.Trim().Split(new[] { ' ' }, 2);
			float seconds;
			if (words[0] == "" || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Engine.Run(seconds);
			else if (words[0] == "click" && words.Length == 2)
			{
				if (!scene.Click(words[1])) Console.WriteLine("nothing named " + words[1] + " is showing");
				Engine.Frame();
			}
			else if (line.Trim() == "key escape")
			{
				Engine.PressKey(KeyCode.Escape);
				Engine.Frame();
			}
			else
			{
				Console.WriteLine("commands: wait SECONDS | click NAME | key escape");
				continue;
			}
			Console.WriteLine(scene.Status());
		}
		PlayerPrefs.Save();
		return 0;
	}
}
