using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scene
{
	// MjTable scene: the maker's mahjong table with its cheat panel and start-hand panel
	public static MjGameControl table;
	public static CheatControl cheat;
	public static StartHandControl startHand;

	static void BuildTable()
	{
		// the effects the cheat items play, as the pool loads them from Resources
		foreach (string id in "SPY001 SPY002 SPY003 SPY004 SPY005 SPY006 DR001 DR002 DR003 DR004 DR005 SP001 SP002 SP003 SP004 SP005".Split(' '))
		{
			GameObject fx = new GameObject(id);
			fx.SetActive(false);
			Engine.RegisterResource("GFX/" + id, fx.AddComponent<GFX>().gameObject);
		}
		GameObject root = new GameObject("MjTable");
		root.AddComponent<ObjectPool>();
		table = root.AddComponent<MjGameControl>();
		// the cheat button opens the cheat panel over itself; a used cheat closes the panel and shows the button again
		table.cheatButton = Button(root, "cheatButton");
		cheat = Add<CheatControl>(root, "CheatPanel");
		cheat.gameObject.SetActive(false);
		UIEventListener.Get(table.cheatButton).onClick = go =>
		{
			go.SetActive(false);
			cheat.gameObject.SetActive(true);
		};
		for (int i = 0; i < 8; i++) Fill(cheat.buttons[i] = Add<CheatButton>(cheat.gameObject, "item" + i));
		cheat.switches = new SubPanelButton[3];
		for (int i = 0; i < 3; i++)
		{
			SubPanelButton tab = cheat.switches[i] = Add<SubPanelButton>(cheat.gameObject, ((P7ASave.CheatType)i).ToString());
			tab.control = cheat;
			tab.idx = i;
			tab.myWidget[0] = tab.gameObject.AddComponent<UISprite>();
		}
		Fill(cheat);
		Click(cheat.useButton.gameObject, cheat, "Use");
		// the start-hand panel, shown as the hand starts; it covers the lobby while shown
		startHand = Add<StartHandControl>(root, "StartHand");
		startHand.gameObject.AddComponent<MjCheckLobby>();
		Fill(startHand);
		startHand.useButton.gameObject.SetActive(false);
		foreach (string id in new[] { "SP003", "SP005" })
		{
			UISprite item = Add<UISprite>(startHand.gameObject, id);
			Click(item.gameObject, startHand, "SelectSkill", item);
		}
		Click(startHand.useButton.gameObject, startHand, "Use");
		Click(Button(startHand.gameObject, "cancel"), startHand, "Cancel");
	}

	// dotnet run --project example -- mahjong: the P7A start logs in; its game goes (as P7AHUD.UnLoadScene unloads it)
	// and the table loads beside the HUD (additive), so the loading overlay that a cheat's use shows, the confirmation window and the notice stay
	public static void BootTable()
	{
		Boot();
		SceneManager.UnloadScene("Main");
		SceneManager.LoadScene("MjTable", LoadSceneMode.Additive);
		Frames(30);
	}

	// the table as the player sees it (empty when no table is loaded): the wall's next tile, then each hand,
	// a rival's tiles as ?? unless revealed, * after a marked tile; tiles are suit*10+rank (MjGameControl)
	static string TableScreen()
	{
		if (table == null) return "";
		StringBuilder s = new StringBuilder("[table] next tile " + table.wall[0] + "\n");
		foreach (MjPlayer p in table.players)
		{
			s.Append("   " + p.name + ":");
			for (int i = 0; i < p.hand.Count; i++) s.Append(" " + (p == table.players[0] || p.revealed[i] ? p.hand[i].ToString() : "??") + (p.marked[i] ? "*" : ""));
			s.AppendLine();
		}
		return s.ToString();
	}
}
