using UnityEngine;

public static partial class Scene
{
	static void BuildTable()
	{
	}

	// dotnet run --project example -- mahjong: the P7A start logs in, then the mahjong table scene loads
	public static void BootTable()
	{
		Boot();
	}

	// the table as the player sees it (empty when no table is loaded)
	static string TableScreen()
	{
		return "";
	}
}
