using System;
using System.IO;
using UnityEngine;

// dotnet run --project example [player name]
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "P7A", "PlayerPrefs.json");
		Scene.Setup(args.Length > 0 ? args[0] : "Player");
		Scene.Boot();
		Console.WriteLine("commands: up, down, left, right, tap NAME, quit");
		Console.Write(Scene.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			if (line == "up" || line == "down" || line == "left" || line == "right") Scene.Swipe(line);
			else if (line.StartsWith("tap "))
			{
				if (!Scene.Tap(line.Substring(4).Trim())) Console.WriteLine("nothing to tap named " + line.Substring(4).Trim());
			}
			else if (line.Length > 0)
			{
				Console.WriteLine("commands: up, down, left, right, tap NAME, quit");
				continue;
			}
			Console.Write(Scene.Screen());
		}
		PlayerPrefs.Save();
	}
}
