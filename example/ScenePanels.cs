using UnityEngine;

public static partial class Scene
{
	public static RankPanel rank;
	public static TrophyPanel trophies;
	public static DailyVIPButt vip;
	public static DailyMissionCoolDown coolDown;
	public static BuyGemBut gemPack;
	public static BuyCoinBut[] coinPacks = new BuyCoinBut[3];
	public static PlayerDetailInfo detailInfo;
	public static TitlePanel titles;
	public static TitleItem titleItem;
	public static PlayerLobbyInfo lobbyInfo;
	public static GameObject logout;

	// the leaderboard, trophy, daily, shop, profile and check-in panels the menu and the HUD open, and the lobby's info panel
	static void BuildPanels(GameObject root)
	{
		GameObject[] Items(GameObject list, int n)
		{
			// The list starts hidden. Its items are named Item1 to Itemn.
			list.SetActive(false);
			GameObject[] items = new GameObject[n];
			for (int i = 0; i < n; i++) items[i] = Button(list, "Item" + (i + 1));
			return items;
		}

		// the titles' backs, and the covering screen of the shop's exchanges
		Add<MjConfig>(root, "MjConfig");
		Add<LoadScreen>(root, "LoadScreen");

		GameObject go = menu.m_RankPanel;
		rank = go.AddComponent<RankPanel>();
		// A width of 0 makes the leaderboard list a non-snapping one.
		rank.m_ScrollPanel = ScrollList(go, "m_ScrollPanel", 0);
		rank.m_ItemList = new RankItem[8];
		for (int i = 0; i < 8; i++) Fill(rank.m_ItemList[i] = Add<RankItem>(rank.m_ScrollPanel.gameObject, "Row" + i));
		rank.m_TypeXX = Items(rank.m_TypeXXList = Child(go, "m_TypeXXList"), 4);
		rank.m_TypeDW = Items(rank.m_TypeDWList = Child(go, "m_TypeDWList"), 2);
		// the board switches (SetPanel 3-6); all but the classic one show only on 4x4
		string[] boards = { "Classic", "Special", "Time", "Moves" };
		rank.m_Rank44 = new GameObject[3];
		for (int i = 0; i < 4; i++)
		{
			// Copied per pass, so each button keeps its own index, 3 to 6. Only indexes 1 to 3 go
			// into the three slots of m_Rank44.
			int idx = 3 + i;
			GameObject board = Button(go, boards[i]);
			UIEventListener.Get(board).onClick = delegate { rank.SetPanel(idx); };
			if (i > 0) rank.m_Rank44[i - 1] = board;
		}
		Fill(rank);
		// These labels exist only after Fill(rank).
		foreach (UILabel l in new[] { rank.m_CompareTitle, rank.m_RankType1Title, rank.m_TypeDWTitle }) l.gameObject.AddComponent<TextLocalization.LocalizedLabels>();

		trophies = menu.m_TrophyPanel.AddComponent<TrophyPanel>();
		Fill(trophies);
		// trophies.button is created by Fill(trophies).
		Click(trophies.button.collectButton.gameObject, trophies.button, "Collect");

		Fill(vip = Add<DailyVIPButt>(menu.m_DailyPanel, "DailyVIPButt"));
		Click(vip.Btn, vip, "Collect");
		Fill(coolDown = Add<DailyMissionCoolDown>(menu.m_DailyPanel, "DailyMissionCoolDown"));

		gemPack = Button(menu.m_ShopPanel, "GemPack").AddComponent<BuyGemBut>();
		// Set before Fill, though Fill would not touch a string field anyway.
		gemPack.sku = "gem100";
		Fill(gemPack);
		// the gem costs of the catalog's coin packs
		int[] costs = { 10, 50, 100 };
		for (int i = 0; i < 3; i++)
		{
			coinPacks[i] = Button(menu.m_ShopPanel, "CoinPack" + i).AddComponent<BuyCoinBut>();
			coinPacks[i].gemCost = costs[i];
			Fill(coinPacks[i]);
		}

		detailInfo = Add<PlayerDetailInfo>(menu.m_ProfilePanel, "PlayerDetailInfo");
		detailInfo.m_HeadButton = Add<UITexture>(detailInfo.gameObject, "m_HeadButton").gameObject;
		Fill(detailInfo);
		Fill(titles = Add<TitlePanel>(menu.m_ProfilePanel, "TitlePanel"));
		Fill(titleItem = Add<TitleItem>(menu.m_ProfilePanel, "TitleItem"));
		// Logging out goes through the HUD.
		Click(logout = Button(menu.m_ProfilePanel, "m_LogoutBtn"), hud, "Logout");
		lobbyInfo = Add<PlayerLobbyInfo>(lobby.gameObject, "PlayerLobbyInfo");
		lobbyInfo.m_HeadButton = Add<UITexture>(lobbyInfo.gameObject, "m_HeadButton").gameObject;
		// Its head button is set first, so Fill keeps the UITexture.
		Fill(lobbyInfo);

		// closing the check-in goes on with the start: unread mail opens the mail panel
		Click(menu.m_CheckinPanel.transform.Find("CloseBtn").gameObject, hud, "FinishCheckin");
	}
}
