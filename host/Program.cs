// The start: `dotnet run --project host`, then typed lines (see Scenes.Do); the screen is printed after each.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Start();
		Console.Write(Scenes.Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			try {
				Scenes.Do(line);
			} catch (Exception e) {
				Console.WriteLine("cannot: " + line + " (" + e.Message + ")");
			}
			Console.Write(Scenes.Screen());
		}
		// Unity saves the prefs on quit
		PlayerPrefs.Save();
	}
}
