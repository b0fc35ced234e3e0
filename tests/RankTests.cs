/*
 * Tests that open the scene's panels through taps, presses, drags and swipes, then check their
 * labels, sprites, sounds and the server's stored values. Most tests seed other players with
 * Played before Scene.Boot and log in as Tester. Play then gives Tester a finished classic game,
 * which several boards and trophies depend on. Setting GameServer.Online to false makes the next
 * request fail, and tests set it back before continuing. Me reaches the server's private player
 * object through reflection so a test can give Tester VIP status or items without a purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

// Leaderboards, trophies, the VIP daily reward, the daily countdown, titles and profile, and the shop: the scene's panels,
// opened as the host or the player opens them.
public class RankTests : GameTest
{
	/// <summary>
	/// Both callbacks ignore the reply and assert only that the error is null, so any server error
	/// fails the calling test.
	/// </summary>
	static void Ok(string e, string m) { Assert.Null(e); }
	static void Ok(string e, JSONClass j) { Assert.Null(e); }

	// the server's own state of the logged-in player
	static object Me()
	{
		// The field is private and static, hence the null target. Tests write fields on the
		// returned object and expect later server queries to see the change.
		return typeof(GameServer).GetField("me", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	/// <summary>
	/// Earning 0 of a stat leaves it unchanged and returns its current value in the message. The
	/// result is read right after the call, so this relies on the callback running before
	/// statsQuery returns; otherwise it returns null.
	/// </summary>
	static string Stat(string stat)
	{
		string v = null;
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, stat, 0), (e, m) => v = m);
		return v;
	}

	// one classic game: a few swipes, then the time runs out and the player declines to continue
	static void Play()
	{
		// Six swipes cycling through the four directions, enough to end the game with a nonzero
		// score.
		foreach (string d in new[] { "left", "up", "right", "down", "left", "up" }) Scene.Swipe(d);
		// Waits up to 200 × 10 frames for the No button. The following tap must succeed, which
		// also asserts that the game ended within that time.
		for (int i = 0; i < 200 && !Scene.ui.m_NoBtn.activeInHierarchy; i++) Scene.Frames(10);
		Assert.True(Scene.Tap("m_NoBtn"));
	}

	static string Rows(RankPanel p)
	{
		// Each visible row becomes "rank name value", joined with ", ". Hidden row slots are
		// skipped, so an empty board gives "" and a short board lists only its entries.
		return string.Join(", ", p.m_ItemList.Where(r => r.gameObject.activeSelf).Select(r => r.m_RankValue.text + " " + r.m_PlayerName.text + " " + r.m_CompareValue.text));
	}

	// a tap on a panel's close button
	static void Close(GameObject panel)
	{
		// The close button is found by its child name, and the assert checks that the tap reached
		// it.
		Assert.True(UICamera.Tap(panel.transform.Find("CloseBtn").gameObject));
	}

	[Fact]
	public void TheLeaderboardListsTheDaysClassicScoresAndSwitchesBoards()
	{
		GameServer.Login("Tester", Ok);
		// Ann has daily, weekly and 5×5 weekly scores. Bob's only entries are a daily score of 8
		// and a best tile of 256, so he is absent from the weekly and 5×5 boards.
		Played("Ann", "{\"dailyGscore\":500,\"weekGscore\":900,\"weekGscore5\":70}");
		GameServer.friendQuery(FriendAction.add, "100000001", Ok);
		Played("Bob", "{\"dailyGscore\":8,\"dailyTlevel\":256}");
		Scene.Boot();
		// With one friend request sent and one confirmed, the Friends board lists Ann and Tester
		// but not Bob.
		GameServer.friendQuery(FriendAction.confirm, "100000002", Ok);
		// Play gives Tester a daily classic score of 12, ranking him second between Ann's 500 and
		// Bob's 8.
		Play();
		RankPanel p = Scene.rank;

		Assert.True(Scene.Tap("m_RankBtn"));
		Assert.Equal("1 Ann 500, 2 Tester 12, 3 Bob 8", Rows(p));
		Assert.Same(Resources.Load("SVN_Art_PNG/Alto_Head"), p.m_ItemList[1].m_Head.mainTexture);
		// The compare value and rank shown at the top are Tester's own (12, rank 2), not the
		// leader's.
		Assert.Equal(new[] { "Best score", "12", "2", "World", "Daily ranking" }, new[] { p.m_CompareTitle.text, p.m_CompareValue.text, p.m_RankValue.text, p.m_RankType1Title.text, p.m_TypeDWTitle.text });
		Assert.False(Scene.hud.transform.Find("Loading").gameObject.activeSelf);

		// This button cycles World → My rank → Friends → World, reloading the rows at each step.
		UICamera.Tap(p.m_RankType1Btn);
		Assert.Equal("My rank", p.m_RankType1Title.text);
		Assert.Equal("1 Ann 500, 2 Tester 12, 3 Bob 8", Rows(p));
		UICamera.Tap(p.m_RankType1Btn);
		Assert.Equal("Friends", p.m_RankType1Title.text);
		Assert.Equal("1 Ann 500, 2 Tester 12", Rows(p));
		UICamera.Tap(p.m_RankType1Btn);
		Assert.Equal("World", p.m_RankType1Title.text);
		Assert.Equal("1 Ann 500, 2 Tester 12, 3 Bob 8", Rows(p));

		UICamera.Tap(p.m_TypeDWBtn);
		Scene.Frames(2);
		// The drop-down list opens by scaling: two frames in it is part-way, and ten more frames
		// bring it to full height 1.
		float y = p.m_TypeDWList.transform.localScale.y;
		Assert.True(p.m_TypeDWList.activeSelf && y > 0 && y < 1);
		Scene.Frames(10);
		Assert.Equal(1, p.m_TypeDWList.transform.localScale.y);
		UICamera.Tap(p.m_TypeDW[1]);
		Assert.Equal("Weekly ranking", p.m_TypeDWTitle.text);
		// Tester's weekly 12 also comes from the game just played.
		Assert.Equal("1 Ann 900, 2 Tester 12", Rows(p));
		Scene.Frames(10);
		// Picking an entry closes the list again after the same animation time.
		Assert.False(p.m_TypeDWList.activeSelf);

		UICamera.Tap(p.m_TypeXXBtn);
		Scene.Frames(10);
		UICamera.Tap(p.m_TypeXX[1]);
		Assert.Equal("5×5", p.m_TypeXXTitle.text);
		// Tester has no 5×5 score, so his compare value and rank read "0". The m_Rank44 tabs are
		// hidden on this board.
		Assert.Equal("1 Ann 70", Rows(p));
		Assert.Equal(new[] { "0", "0" }, new[] { p.m_CompareValue.text, p.m_RankValue.text });
		Assert.All(p.m_Rank44, go => Assert.False(go.activeSelf));
		Scene.Frames(10);
		Assert.False(p.m_TypeXXList.activeSelf);
		UICamera.Tap(p.m_TypeDWBtn);
		Scene.Frames(10);
		UICamera.Tap(p.m_TypeDW[0]);
		// Nobody has a daily 5×5 score, so the board is empty.
		Assert.Equal("", Rows(p));
		UICamera.Tap(p.m_TypeXXBtn);
		Scene.Frames(10);
		UICamera.Tap(p.m_TypeXX[0]);
		Assert.Equal("1 Ann 500, 2 Tester 12, 3 Bob 8", Rows(p));
		// Returning to the first board type restores the daily classic rows and shows the m_Rank44
		// tabs again.
		Assert.All(p.m_Rank44, go => Assert.True(go.activeSelf));

		UICamera.Tap(p.m_Rank44[1]);
		Assert.Equal("Best tile", p.m_CompareTitle.text);
		// Only Bob has a daily best tile, so the best tile board holds one row.
		Assert.Equal("1 Bob 256", Rows(p));
	}

	[Fact]
	public void TheMovesBoardCountsMovesAndLongBoardsScroll()
	{
		// Ten players P0–P9 with scores 100–109. Moves are stored as 99999 minus the count: P0
		// stores 99849, which the board shows as 150, the fewest moves and rank 1.
		for (int i = 0; i < 10; i++) Played("P" + i, "{\"dailyGscore\":" + (100 + i) + ",\"dailyMmove\":" + (99999 - 150 - i) + "}");
		Scene.Boot();
		RankPanel p = Scene.rank;
		GameServer.Online = false;
		Assert.True(Scene.Tap("m_RankBtn"));
		// While offline, opening the panel leaves the compare value and the first row empty, and
		// the loading indicator does not stay up.
		Assert.Equal(new[] { "", "" }, new[] { p.m_CompareValue.text, p.m_ItemList[0].m_PlayerName.text });
		Assert.False(Scene.hud.transform.Find("Loading").gameObject.activeSelf);
		UICamera.Tap(p.m_Rank44[2]);
		GameServer.Online = true;
		// The first tap, made offline, loads nothing. The same tab is tapped again once online to
		// load the moves board.
		UICamera.Tap(p.m_Rank44[2]);
		Assert.Equal("1 P0 150", Rows(p).Split(',')[0]);
		// Tester has no moves entry, so the compare value shows dashes and the rank 0.
		Assert.Equal(new[] { "Fewest moves", "- - - -", "0" }, new[] { p.m_CompareTitle.text, p.m_CompareValue.text, p.m_RankValue.text });

		Assert.True(Scene.Tap("Classic"));
		// Ten entries fill only eight row slots, so the list must scroll to show the rest.
		Assert.Equal(8, p.m_ItemList.Count(r => r.gameObject.activeSelf));
		Assert.True(Scene.Drag("m_ScrollPanel", 40));
		// A 40-unit drag moves the list by one row.
		Assert.Equal("2 P8 108", Rows(p).Split(',')[0]);
		Assert.True(Scene.Drag("m_ScrollPanel", 40));
		Assert.True(Scene.Drag("m_ScrollPanel", 40));
		Assert.Equal("3 P7 107", Rows(p).Split(',')[0]);
		// Two more drags advance only one more row, to rank 3, where the last slot holds rank 10,
		// so scrolling stops at the end of the list.
		Assert.Equal("10 P0 100", Rows(p).Split(", ")[7]);
		Assert.True(Scene.Drag("m_ScrollPanel", -120));
		Assert.Equal("2 P8 108", Rows(p).Split(',')[0]);

		RankData[] d = RankData.Parse(new[] { new Ranking { rank = 1, nick = "Ann|TLE00002", score = 5 }, new Ranking { rank = 2, nick = "Bob" } });
		// Parse splits the nick at "|" into name and title. A nick without a title gets TLE00000,
		// and the score becomes the compare value text.
		Assert.Equal(new[] { "Ann", "TLE00002", "5", "Bob", "TLE00000" }, new[] { d[0].PlayerName, d[0].TitleID, d[0].CompareValue, d[1].PlayerName, d[1].TitleID });
	}

	static TrophyButt[] Buttons(TrophyPanel t)
	{
		// Collects the trophy rows among the panel's direct children in child order, skipping
		// children without a TrophyButt.
		return Enumerable.Range(0, t.transform.childCount).Select(i => t.transform.GetChild(i).GetComponent<TrophyButt>()).Where(b => b != null).ToArray();
	}

	static string[] Shown(TrophyButt b)
	{
		// The order is fixed (description, reward quantity, reward sprite, button label, button
		// sprite, collider state) so tests can compare slices with Skip and Take.
		return new[] { b.desLabel.text, b.rewardSprite.qtyLabel.text, b.rewardSprite.itemSprite.spriteName, b.collectLabel.text, b.collectButton.spriteName, b.collectButton.collider.enabled.ToString() };
	}

	[Fact]
	public void AfterAPlayTheTrophyBadgesLightAndCollectingCreditsTheReward()
	{
		Scene.Boot();
		TrophyPanel t = Scene.trophies;
		Play();
		// Finishing a game lights the trophy badge and plays the NewMail sound.
		Assert.True(Scene.atvice.m_NewTrophyMask[0].activeSelf);
		Assert.Contains("NewMail", MasterAudio.playedSounds);

		UICamera.Tap(UnlockBoot.instance.m_TrophyBtn.gameObject);
		Assert.True(Scene.Tap("m_TrophyMissionBtn"));
		// Opening the trophy missions clears the badge.
		Assert.False(Scene.atvice.m_NewTrophyMask[0].activeSelf);
		TrophyButt[] b = Buttons(t);
		Assert.Equal(7, b.Length);
		Assert.Equal(new[] { "Play your first game", "5", "gem", "Collect", "TabBtnOn", "True" }, Shown(b[0]));
		// A trophy still in progress shows its count and a grey, disabled button. A reachable one
		// is lit and tappable.
		Assert.Equal(new[] { "Play 10 games", "10", "gem", "1 / 10", "TabBtnOff_G", "False" }, Shown(b[1]));
		Assert.Equal(new[] { "1000", "coin" }, Shown(b[3]).Skip(1).Take(2));
		Assert.Equal(new[] { "Make a 4096 tile", "1", "SP001" }, Shown(b[6]).Take(3));
		// Rows are laid out 60 units apart, top to bottom.
		Assert.Equal(-60f, b[1].transform.localPosition.y - b[0].transform.localPosition.y);

		UICamera.Tap(b[0].collectButton.gameObject);
		// Gems rise from 30 to 35 both in the local save and on the server.
		Assert.Equal(new[] { "35", "35" }, new[] { P7ASave.instance.gem.ToString(), Stat("gem") });
		Assert.Equal("Earned 5 Gems", Scene.effects.noticeLabel.text);
		Assert.Equal("Get", MasterAudio.playedSounds.Last());
		Assert.Equal(new[] { "Collected", "TabBtnOff_G", "False" }, Shown(b[0]).Skip(3));
		Close(t.gameObject);
		// With nothing left to collect, closing the panel leaves the badge off.
		Assert.False(Scene.atvice.m_NewTrophyMask[0].activeSelf);
	}

	[Fact]
	public void ItemTrophiesGoToTheServerAFailureIsNoticedAndDailyBadgesStayLit()
	{
		// Tester's best tile of 4096 makes the 4096 tile trophy collectible. The later unlock
		// level of 2 leads to both the trophy and the daily badges lighting after the game.
		Played("Tester", "{\"unlocklevel\":1,\"bestGL\":4096}");
		GameServer.reportBattle((JSONClass)JSONNode.Parse("{\"unlocklevel\":2}"), Ok);
		Scene.Boot();
		TrophyPanel t = Scene.trophies;
		Play();
		Assert.True(Scene.atvice.m_NewTrophyMask[0].activeSelf && Scene.atvice.m_NewDailyMask[0].activeSelf);
		// One NewMail sound is played for each of the two lit badges.
		Assert.Equal(2, MasterAudio.playedSounds.Count(s => s == "NewMail"));

		Assert.True(Scene.Tap("m_TrophyMissionBtn"));
		TrophyButt[] b = Buttons(t);
		UICamera.Tap(b[6].collectButton.gameObject);
		Assert.Equal(1, GameServer.ItemList["SP001"].AsInt);
		// An item trophy credits SP001 in the server's item list and leaves the gem count at 30.
		Assert.Equal("30", P7ASave.instance.gem.ToString());
		Assert.Equal("Earned Lokki theme", Scene.effects.noticeLabel.text);
		GameServer.Online = false;
		UICamera.Tap(b[0].collectButton.gameObject);
		Assert.Equal("Request failed.", Scene.effects.noticeLabel.text);
		Assert.Equal("ClickFail", MasterAudio.playedSounds.Last());
		// A failed collect leaves the trophy collectible.
		Assert.Equal("Collect", b[0].collectLabel.text);
		GameServer.Online = true;

		MasterAudio.playedSounds.Clear();
		Close(t.gameObject);
		Assert.True(Scene.atvice.m_NewTrophyMask[0].activeSelf && Scene.atvice.m_NewDailyMask[0].activeSelf);
		// The first trophy is still uncollected, so closing the panel relights both badges and
		// plays NewMail once.
		Assert.Equal(new[] { "NewMail" }, MasterAudio.playedSounds);
	}

	[Fact]
	public void TheVipDailyRewardShowsItsStateAndCollectingCountsAVipDayDown()
	{
		Played("Tester", "{\"unlocklevel\":3}");
		Scene.Boot();
		DailyVIPButt v = Scene.vip;
		Func<string[]> shown = () => new[] { v.rewardSprite.qtyLabel.text, v.rewardSprite.itemSprite.spriteName, v.ButtonTxt.text, v.Btn.GetComponent<UISprite>().spriteName, v.Btn.GetComponent<BoxCollider>().enabled.ToString() };
		Assert.True(Scene.Tap("m_DailyMissionBtn"));
		// A player without VIP sees the reward with a grey, disabled button.
		Assert.Equal(new[] { "5", "gem", "VIP only", "TabBtnOff_G", "False" }, shown());

		Close(Scene.menu.m_DailyPanel);
		// Setting the player's vip field through reflection and calling dailyDoneQuery makes the
		// reward collectible when the panel reopens.
		Me().GetType().GetField("vip").SetValue(Me(), 2);
		GameServer.dailyDoneQuery(Ok);
		Assert.True(Scene.Tap("m_DailyMissionBtn"));
		Assert.Equal(new[] { "5", "gem", "Collect", "TabBtnOn", "True" }, shown());
		GameServer.Online = false;
		UICamera.Tap(v.Btn);
		Assert.Equal("Request failed.", Scene.effects.noticeLabel.text);
		GameServer.Online = true;
		UICamera.Tap(v.Btn);
		// After collecting, the button shows "1 / 30" and is disabled again. Gems go from 30 to 35
		// locally and on the server, and the server's vip achievement count becomes 1.
		Assert.Equal(new[] { "5", "gem", "1 / 30", "TabBtnOff_G", "False" }, shown());
		Assert.Equal(new[] { "35", "35" }, new[] { P7ASave.instance.gem.ToString(), Stat("gem") });
		Assert.Equal("Earned 5 Gems", Scene.effects.noticeLabel.text);
		Assert.Contains("Get", MasterAudio.playedSounds);
		GameServer.achieveQuery(Ok);
		Assert.Equal(1, GameServer.Achieve["vip"].AsInt);
	}

	[Fact]
	public void TheDailyCountdownShowsTheTimeLeftUntilTwoPmServerTimeEachSecond()
	{
		DateTime now = new DateTime(2026, 8, 3, 13, 0, 0);
		// The server clock reads the captured variable, so each assignment to now moves the time
		// the countdown sees.
		GameServer.Clock = () => now;
		Scene.Boot();
		DailyMissionCoolDown c = Scene.coolDown;
		Scene.menu.m_DailyPanel.SetActive(true);
		// Sets the time, then runs 55 frames so the countdown's update has run before its text is
		// read.
		Func<DateTime, string> at = t => { now = t; Scene.Frames(55); return c.m_TimeText.text; };
		Assert.Equal("New quests in 01:00:00", at(now));
		Assert.Equal("New quests in 00:59:59", at(now.AddSeconds(1)));
		// At 14:30 the next 14:00 is the following day, so 23:30:00 remains.
		Assert.Equal("New quests in 23:30:00", at(new DateTime(2026, 8, 3, 14, 30, 0)));
		SystemSettings.SettingData.instance.language = "jp";
		// The Japanese setting switches the format to hours, minutes and seconds. The finally
		// block restores English for the tests that follow.
		try { Assert.Equal("New quests in 00h01m30s", at(new DateTime(2026, 8, 4, 13, 58, 30))); }
		finally { SystemSettings.SettingData.instance.language = "en"; }
	}

	[Fact]
	public void TitlesNotOwnedAreGreyAPressedTitleIsNamedAndProfilesShowWhatTheyAreGiven()
	{
		Scene.Boot();
		// Gives TLE00005 a back of its own so the list shows it with TitleBack3.
		MjConfig.Instance.titleBack["TLE00005"] = "TitleBack3";
		((Dictionary<string, long>)Me().GetType().GetField("items").GetValue(Me()))["TLE00002"] = 1;
		GameServer.achieveQuery(Ok);
		Assert.True(Scene.Tap("m_SettingBtn") && Scene.Tap("m_InformationBtn"));
		GameObject go = Scene.titles.gameObject;
		TitleSprite[] s = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).GetComponent<TitleSprite>()).Where(x => x != null).ToArray();
		Assert.Equal("TLE00001 TitleBack1, TLE00002 TitleBack1, TLE00003 TitleBack2, TLE00004 TitleBack3, TLE00005 TitleBack3", string.Join(", ", s.Select(x => x.sprite.spriteName + " " + x.back.spriteName)));
		// Tester owns only TLE00002, the one title not drawn in grey on both its sprite and its
		// back.
		Assert.Equal(new[] { true, false, true, true, true }, s.Select(x => x.sprite.color == Color.gray && x.back.color == Color.gray));
		// These two positions check where the grid places the second and fifth titles.
		Assert.Equal(new Vector3(-96, 200, 0), s[1].transform.localPosition);
		Assert.Equal(new Vector3(-288, 130, 0), s[4].transform.localPosition);
		UICamera.Press(s[1].gameObject, true);
		// Pressing a title shows its name as a tooltip, and closing the profile removes it.
		Assert.Equal("Challenger", UITooltip.shownText);
		Close(Scene.menu.m_ProfilePanel);
		Assert.Null(UITooltip.shownText);

		((Dictionary<string, long>)Me().GetType().GetField("items").GetValue(Me()))["TLE00003"] = 1;
		GameServer.achieveQuery(Ok);
		Assert.True(Scene.Tap("m_SettingBtn") && Scene.Tap("m_InformationBtn"));
		// After TLE00003 is granted and the profile reopened, it also loses its grey.
		Assert.Equal(new[] { true, false, false, true, true }, s.Select(x => x.sprite.color == Color.gray && x.back.color == Color.gray));
		TitleItem t = Scene.titleItem;
		t.Init();
		string key = null;
		t.d_OnItemClick = k => key = k;
		t.Setup("TLE00003", true);
		UICamera.Tap(t.gameObject);
		// Setup with true shows the select frame, and a tap passes the title's key to
		// d_OnItemClick.
		Assert.Equal(new[] { "TitleBack2", "TLE00003", "True", "TLE00003" }, new[] { t.m_TitleBack.spriteName, t.m_TitleWord1.spriteName, t.m_SelectFrame.activeSelf.ToString(), key });
		t.SetSelect(false);
		Assert.False(t.m_SelectFrame.activeSelf);

		PlayerLobbyInfo l = Scene.lobbyInfo;
		PlayerDetailInfo d = Scene.detailInfo;
		Texture head = Resources.Load<Texture>("SVN_Art_PNG/Alto_Head");
		l.SetHeadTexture(head);
		l.SetPlayName("Tester");
		l.SetLevelValue(3);
		l.SetCoinValue(1000);
		l.SetStoneValue(30);
		// Passing "null" as the second word hides that word while the first and third stay shown.
		l.SetTitle("TitleBack1", "TLE00001", "null", "TLE00004");
		Assert.Same(head, l.m_HeadButton.GetComponent<UITexture>().mainTexture);
		Assert.Equal(new[] { "Tester", "3", "1000", "30", "TitleBack1", "TLE00001", "TLE00004" }, new[] { l.m_PlayerName.text, l.m_LevelValue.text, l.m_CoinValue.text, l.m_StoneValue.text, l.m_TitleBack.spriteName, l.m_TitleWord1.spriteName, l.m_TitleWord3.spriteName });
		Assert.Equal(new[] { true, false, true }, new[] { l.m_TitleWord1, l.m_TitleWord2, l.m_TitleWord3 }.Select(w => w.gameObject.activeSelf));
		d.SetHeadTexture(head);
		d.SetTitle("TLE00001", "TitleBack1");
		d.SetUID("100000001");
		d.SetMailText("a@b.c");
		d.SetFBState("-");
		Assert.Same(head, d.m_HeadButton.GetComponent<UITexture>().mainTexture);
		Assert.Equal(new[] { "TLE00001", "TitleBack1", "100000001", "a@b.c", "-" }, new[] { d.m_TitleWord.spriteName, d.m_TitleBack.spriteName, d.m_UIDText.text, d.m_MailText.text, d.m_FBText.text });
	}

	[Fact]
	public void ACoinPackExchangesGemsOnTheServerAndAGemPackIsNeverPaid()
	{
		Scene.Boot();
		BuyGemBut g = Scene.gemPack;
		BuyCoinBut c = Scene.coinPacks[0], big = Scene.coinPacks[1];
		Assert.True(Scene.Tap("m_ShopBtn"));
		// The gem pack shows no SKU text, and the three coin packs cost 10, 50 and 100 gems.
		Assert.Equal(new[] { "", "10", "50", "100" }, new[] { g._get_sku.text, c.gemCosttext.text, big.gemCosttext.text, Scene.coinPacks[2].gemCosttext.text });

		UICamera.Press(g.gameObject, true);
		Assert.True(g.check.enabled);
		UICamera.Press(g.gameObject, false);
		// The check mark shows only while the pack is held down.
		Assert.False(g.check.enabled);
		Scene.Frames(30);
		// Thirty frames after the release the gem count is still 30, so nothing was bought.
		Assert.Equal(new[] { "30", "30" }, new[] { P7ASave.instance.gem.ToString(), Stat("gem") });

		UICamera.Tap(c.gameObject);
		// The 10 gem pack takes gems from 30 to 20 and brings coins to 6000, locally and on the
		// server, without leaving the load screen up.
		Assert.Equal(new[] { "20", "6000", "20", "6000" }, new[] { P7ASave.instance.gem.ToString(), P7ASave.instance.coin.ToString(), Stat("gem"), Stat("coin") });
		Assert.False(LoadScreen.instance.gameObject.activeSelf);
		UICamera.Tap(big.gameObject);
		GameServer.Online = false;
		UICamera.Tap(c.gameObject);
		Assert.False(LoadScreen.instance.gameObject.activeSelf);
		GameServer.Online = true;
		// The 50 gem pack, with only 20 gems, and the 10 gem pack tapped while offline leave both
		// counts unchanged.
		Assert.Equal(new[] { "20", "6000", "20", "6000" }, new[] { P7ASave.instance.gem.ToString(), P7ASave.instance.coin.ToString(), Stat("gem"), Stat("coin") });
	}
}
