using UnityEngine;
using System.Collections.Generic;

public class CheckinTab : MonoBehaviour {

	public static bool firstOpen;
	public static string[] currencyString = { "coin", "credit", "gem", "tickC", "tickG" };
	public static string[] currencyMissionSprite = currencyString;
	public static Dictionary<string, string> itemSpriteInfo = new Dictionary<string, string>();

	// the catalog's items are drawn with their id as sprite name, as in cheat.cs
	static CheckinTab(){
		foreach(string id in "SPY001 SPY002 SPY003 SPY004 SPY005 SPY006 DR001 DR002 DR003 DR004 DR005 SP001 SP002 SP003 SP004 SP005".Split(' '))
			itemSpriteInfo[id] = id;
	}
}
