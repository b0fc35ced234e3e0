/*
 * Drives the game from the console. It loads GameServer data and PlayerPrefs from a P7A folder
 * under the user's application data, then boots either the normal start or, when the first
 * argument is mahjong, the table. Each input line then becomes one Scene action, and the screen is
 * printed after it. At quit or end of input, both stores are written back.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using ZallaDexLogin;

// dotnet run --project example [player name], or dotnet run --project example -- mahjong [player name]
public static class Program
{
	const string Help = "commands: up, down, left, right, tap NAME (or ROW,COLUMN of a tile), type NAME TEXT, drag NAME N, hold NAME N, wait N, quit";

	public static void Main(string[] args)
	{
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "P7A");
		string server = Path.Combine(folder, "GameServer.json");
		PlayerPrefs.path = Path.Combine(folder, "PlayerPrefs.json");
		if (File.Exists(server)) GameServer.Load(File.ReadAllText(server));
		bool mahjong = args.Length > 0 && args[0] == "mahjong";
		if (mahjong) args = args[1..];
		Scene.Setup(args.Length > 0 ? args[0] : "Player");
		if (mahjong) Scene.BootTable();
		else Scene.Boot();
		Console.WriteLine(Help);
		Console.Write(Scene.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Split into at most three parts so the last keeps its spaces: "type box hello world"
			// gives type, box and "hello world".
			string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			float n = 0;
			bool shown = true;
			string held = null;
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			if (w[0] == "up" || w[0] == "down" || w[0] == "left" || w[0] == "right") Scene.Swipe(w[0]);
			else if (w[0] == "tap" && w.Length > 1) shown = Scene.Tap(line.Trim().Substring(4).Trim());
			else if (w[0] == "type" && w.Length > 1) shown = Scene.Type(w[1], w.Length > 2 ? w[2] : "");
			else if (w[0] == "drag" && w.Length > 2 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out n)) shown = Scene.Drag(w[1], n);
			else if (w[0] == "hold" && w.Length > 2 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out n)) shown = (held = Scene.Hold(w[1], n)) != null;
			else if (w[0] == "wait" && w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n)) Scene.Wait(n);
			else
			{
				Console.WriteLine(Help);
				continue;
			}
			// Only tap, type, drag and hold can clear shown, and each needs a second word, so w[1]
			// exists here.
			if (!shown) Console.WriteLine("nothing of that kind is shown named " + w[1]);
			// After a hold, the text Scene.Hold returned is printed in place of the screen.
			Console.Write(held ?? Scene.Screen());
		}
		PlayerPrefs.Save();
		File.WriteAllText(server, GameServer.Save());
	}
}
