/*
 * Plays the sliding-tile game through its scene across the lobby, the select panel, the modes,
 * saving and the test server. Account seeds the server with stats and items before Scene.Boot, and
 * NewRun resets static state and boots again as a new run that keeps PlayerPrefs and the server.
 * Every Tap asserts that the touch was taken and then runs 30 frames, so the checks after it see
 * the scene after those frames. Save decrypts the stored PlayerPrefs string and Server logs in
 * again to read the stored stats, letting tests compare screen, disk and server.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using GameSecurity;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class ModeTests : GameTest
{
	// the account as earlier games and purchases left it on the server
	static void Account(string stats, params string[] items)
	{
		// Stats arrive as JSON members and are wrapped in braces, so "\"unlocklevel\": 20" becomes
		// {"unlocklevel": 20}.
		Played("Tester", "{" + stats + "}");
		foreach (string item in items) GameServer.itemQuery(new ItemQuery(ItemAction.buy, item, 1), (e, s) => { });
		GameServer.Release();
	}

	static JSONClass Server()
	{
		JSONClass stats = null;
		// The returned node is whatever the login callback stored before Login returned, and null
		// if the callback has not run.
		GameServer.Login("Tester", (e, s) => stats = s);
		return stats;
	}

	// the program runs again: a new process with the saved PlayerPrefs and the same server
	static void NewRun()
	{
		Engine.Reset();
		P7ASave.Reset();
		// These statics would otherwise keep the last run's menu, mode, unlock flags and trophy,
		// so they are set back before booting.
		GameStates.m_Menu = GameStates.MenuState.Open;
		GameStates.m_Mode = GameStates.GameMode.No;
		UnlockBoot.m_LokkiUnLock = UnlockBoot.m_SheepUnLock = false;
		NewAtvice.Trophy = null;
		Scene.Setup("Tester");
		Scene.Boot();
	}

	static void Tap(Component c) { Tap(c.gameObject); }

	static void Tap(GameObject go)
	{
		// The object's name is the failure message, naming the control that refused the touch.
		Assert.True(UICamera.Tap(go), go.name);
		Scene.Frames(30);
	}

	static void ToLobby()
	{
		Tap(Scene.ui.m_BackLobbyBtn);
		Tap(Scene.confirm.yesButton);
	}

	/// <summary>
	/// The board cells are joined in order by spaces, with null cells shown as ".", so two boards
	/// compare as one string.
	/// </summary>
	static string Cells() { return string.Join(" ", Scene.Board().Cast<string>().Select(c => c ?? ".")); }

	static JSONNode Save() { return JSONNode.Parse(StringCipher.Decrypt(PlayerPrefs.GetString("data"))); }

	static string Text(params UILabel[] labels) { return string.Join(", ", labels.Select(l => l.text)); }

	// the time runs out and the player declines to continue
	static void TimeOut()
	{
		// Waits up to 3000 × 10 frames for the no button of the continue prompt, then declines.
		for (int i = 0; i < 3000 && !Scene.ui.m_NoBtn.activeInHierarchy; i++) Scene.Frames(10);
		Tap(Scene.ui.m_NoBtn);
	}

	[Fact]
	public void TheSelectPanelOpensTheMoveModeWithAnOwnedThemeAndCloseGoesBackToTheLobby()
	{
		Account("\"unlocklevel\": 20", "SP001");
		Scene.Boot();
		ToLobby();
		SelectPanel select = Scene.select;
		Tap(Scene.lobby.m_RBtn);
		// At unlocklevel 20 with SP001 owned, Lokki's toggle shows without a lock, Sheep stays
		// locked, and both modes are open.
		Assert.True(select.gameObject.activeInHierarchy && select.m_LokkiToggle.gameObject.activeSelf && select.m_SheepLock.activeSelf);
		Assert.False(Scene.lobby.gameObject.activeInHierarchy || select.m_SheepToggle.gameObject.activeSelf || select.m_LokkiLock.activeSelf);
		Assert.False(select.m_MoveModeLock.activeSelf || select.m_SpecialModeLock.activeSelf);
		Tap(select.m_CloseBtn);
		Assert.True(Scene.lobby.gameObject.activeInHierarchy);
		Assert.False(select.gameObject.activeInHierarchy);

		Tap(Scene.lobby.m_RBtn);
		Tap(select.m_LokkiToggle);
		Tap(select.m_RMBtn);
		Assert.False(select.gameObject.activeInHierarchy);
		// Choosing Lokki and the move mode starts a game with Lokki's background and no best moves
		// yet.
		Assert.Equal("lokkiBG", Scene.game.m_BG.spriteName);
		Assert.Equal("MIN MOVES, ----", Text(Scene.ui.m_MaxScoreTitle, Scene.ui.m_MaxScoreTxt));
		int moves = 0;
		foreach (string d in new[] { "left", "left", "up", "up", "right" })
		{
			string before = Cells();
			Scene.Swipe(d);
			// Only swipes that change the board count as moves, and the counter must match after
			// each one.
			if (Cells() != before) moves++;
			Assert.Equal("NOW MOVES, " + moves, Text(Scene.ui.m_NowScoreTitle, Scene.ui.m_NowScoreTxt));
		}
		TimeOut();
		Assert.Equal("Moves:" + moves + ", Fewest moves:99999", Text(Scene.ui.m_OverScoreTxt, Scene.ui.m_OverBestScoreTxt));
	}

	[Fact]
	public void EachMoveIsSavedAndTheNextStartGoesOnWithTheSameGame()
	{
		Scene.Boot();
		foreach (string d in new[] { "left", "up", "right", "down", "left" })
			Scene.Swipe(d);
		string board = Cells(), score = Scene.ui.m_NowScoreTxt.text;
		float time = float.Parse(Scene.ui.m_GameTimeTxt.text);
		// The stored string is encrypted, so no field name appears in plain text.
		Assert.DoesNotContain("isnowscore", PlayerPrefs.GetString("data"));
		JSONNode save = Save();
		Assert.Equal(EncryptionHash.Md5Sum("100000001Tester100030"), save["hash"].Value);
		Assert.Equal(score + " 1 0 0", save["isnowscore"] + " " + save["ismode"] + " " + save["issize"] + " " + save["islevel"]);
		// The saved box list holds four entries for each counted board value.
		Assert.Equal(Count(Values()) * 4, save["box"].Count);
		// The timer is saved up to half a second after the shown value was read.
		Assert.InRange(save["isnowtimer"].AsFloat, time, time + 0.5f);

		NewRun();
		Assert.Equal(board, Cells());
		Assert.Equal(score, Scene.ui.m_NowScoreTxt.text);
		// After the restart the board and score match, and the timer has gone down by at most one
		// second.
		Assert.InRange(float.Parse(Scene.ui.m_GameTimeTxt.text), time - 1, time);
		long points;
		// Slide predicts the board and the merge points for "up". The real swipe then adds one
		// more counted value and exactly those points.
		long[,] slid = Slide(Values(), "up", out points);
		Scene.Swipe("up");
		Assert.Equal(Count(slid) + 1, Count(Values()));
		Assert.Equal((long.Parse(score) + points).ToString(), Scene.ui.m_NowScoreTxt.text);
	}

	[Fact]
	public void TheMenuButtonsFollowThePlayedCountAndTheLobbyButtonAsksSavesAndReports()
	{
		Account("\"unlocklevel\": 10");
		Scene.Boot();
		UIControl ui = Scene.ui;
		Assert.All(new[] { ui.m_TrophyMissionBtn.gameObject, ui.m_DailyMissionBtn.gameObject, ui.m_BackBoxBtn, ui.m_EliminateBoxBtn, ui.m_BackLobbyBtn.gameObject, ui.m_BackMenuBtn.gameObject }, b => Assert.True(b.activeInHierarchy));
		UICamera.Press(ui.m_BackBoxBtn, true);
		Scene.Frames(25);
		Assert.Null(UITooltip.shownText);
		Scene.Frames(10);
		// The tooltip is still absent after 25 frames of pressing, shows after 35, and goes away
		// on release.
		Assert.Equal("【[CCCC00]Undo[-]】\nTake back your last move.", UITooltip.shownText);
		UICamera.Press(ui.m_BackBoxBtn, false);
		Assert.Null(UITooltip.shownText);

		Tap(ui.m_BackLobbyBtn);
		Assert.Equal("Back to the lobby?", Scene.confirm.message.text);
		Tap(Scene.confirm.noButton);
		string board = Cells();
		Scene.Swipe("left");
		Assert.NotEqual(board, Cells());
		long top = Values().Cast<long>().Max();
		Tap(ui.m_RankBtn);
		Assert.True(ui.m_RankPanel.activeInHierarchy);
		ToLobby();
		Assert.True(Scene.lobby.gameObject.activeInHierarchy);
		Assert.False(Scene.game.gameObject.activeInHierarchy || ui.gameObject.activeInHierarchy);
		// Leaving for the lobby marks the save as not playing and reports the highest value on the
		// board as bestGL.
		Assert.False(Save()["isplayGame"].AsBool);
		Assert.Equal(top, Server()["bestGL"].AsLong);
	}

	[Fact]
	public void ALockedThemeIsBoughtForItsGemPriceAndThenPlayed()
	{
		Account("\"unlocklevel\": 10");
		Scene.Boot();
		ToLobby();
		LobbyUI lobby = Scene.lobby;
		Assert.True(lobby.m_LokkiLockObj.activeSelf);
		Tap(lobby.m_LBtn);
		// Unlocking asks for 20 gems. A yes lifts the lock, shows 10 gems left and keeps the lobby
		// open.
		Assert.Equal("Unlock this theme for 20 gems?", Scene.confirm.message.text);
		Tap(Scene.confirm.yesButton);
		Assert.False(lobby.m_LokkiLockObj.activeSelf);
		Assert.Equal("10", Scene.hud.m_GemValue[0].text);
		Assert.True(lobby.gameObject.activeInHierarchy);

		Tap(lobby.m_LBtn);
		// The second tap starts Lokki directly with its background and playlist on a fresh board
		// whose Count is 2, and SP001 is recorded as owned.
		Assert.False(Scene.confirm.gameObject.activeInHierarchy || lobby.gameObject.activeInHierarchy);
		Assert.Equal("lokkiBG LokkiBGM", Scene.game.m_BG.spriteName + " " + MasterAudio.currentPlaylist);
		Assert.Equal(2, Count(Values()));
		Assert.Equal(10, Server()["gem"].AsInt);
		Assert.Equal(1, GameServer.ItemList["SP001"].AsInt);
	}

	[Fact]
	public void TheLobbyArrowsScrollTheModesAndSizesAndTheLabelsFollowThem()
	{
		Account("\"unlocklevel\": 10, \"bestGS\": 1500, \"bestGL\": 128, \"bestSS\": 700, \"bestMove\": 99000");
		Scene.Boot();
		ToLobby();
		LobbyUI lobby = Scene.lobby;
		UILabel[] labels = { lobby.m_ScoreTitle, lobby.m_BestScoreTxt, lobby.m_LevelTitle, lobby.m_BestLevelTxt };
		Assert.Equal("Best score, 1500, Best tile, 128", Text(labels));
		// 5x5 opens at 25 games: the size stays on 4x4
		Tap(lobby.m_TypeRArraw);
		Assert.Equal("Best score, 1500, Best tile, 128", Text(labels));
		string[] pics = { "LModePic", "SModePic", "RModePic" };
		Color[] forms = { new Color(1, 170 / 255f, 204 / 255f), new Color(1, 231 / 255f, 191 / 255f), new Color(150 / 255f, 222 / 255f, 204 / 255f) };
		for (int i = 0; i < 4; i++)
		{
			Tap(lobby.m_ModeRArraw);
			// Math.Min pins the index at 2, because the fourth right tap keeps the last mode's
			// picture and form colour.
			Assert.Equal(pics[Math.Min(i, 2)], lobby.m_BotBG.spriteName);
			Assert.Equal(forms[Math.Min(i, 2)], lobby.m_ScoreFormUI.color);
		}
		// bestMove 99000 shows as 999 moves, since the stored value is 99999 minus the moves; the
		// size scroll is hidden in this mode.
		Assert.Equal("Moves, 999, Best score, 700", Text(labels));
		Assert.False(lobby.m_TypeScrollView.transform.parent.gameObject.activeSelf);
		for (int i = 0; i < 3; i++)
			Tap(lobby.m_ModeLArraw);
		// Three left taps return to the first mode, and one left tap on size brings back the 4x4
		// bests.
		Assert.Equal("GModePic", lobby.m_BotBG.spriteName);
		Tap(lobby.m_TypeLArraw);
		Assert.Equal("Best score, 1500, Best tile, 128", Text(labels));
		Tap(lobby.m_SettingBtn);
		Assert.True(Scene.menu.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheMoveModeOpensAt15PlaysAndTheSpecialModeAt20()
	{
		Account("\"unlocklevel\": 14");
		Scene.Boot();
		ToLobby();
		SelectPanel select = Scene.select;
		Tap(Scene.lobby.m_RBtn);
		// At 14 plays both modes and Lokki are locked, and tapping the locked move mode does not
		// close the panel.
		Assert.True(select.m_MoveModeLock.activeSelf && select.m_SpecialModeLock.activeSelf && select.m_LokkiLock.activeSelf);
		Assert.False(select.m_LokkiToggle.gameObject.activeSelf || select.m_SheepToggle.gameObject.activeSelf);
		Tap(select.m_RMBtn);
		Assert.True(select.gameObject.activeInHierarchy);
		Tap(select.m_CloseBtn);

		Tap(Scene.lobby.m_GBtn);
		// Playing one normal game to its end and declining raises the count to 15, which opens
		// only the move mode.
		Scene.Frames(560);
		Tap(Scene.ui.m_NoBtn);
		Assert.Equal("15 games played!", Scene.effects.noticeLabel.text);
		ToLobby();
		Tap(Scene.lobby.m_RBtn);
		Assert.False(select.m_MoveModeLock.activeSelf);
		Assert.True(select.m_SpecialModeLock.activeSelf);
		Tap(select.m_RSBtn);
		Assert.True(select.gameObject.activeInHierarchy);
		Tap(select.m_RMBtn);
		Assert.Equal("NOW MOVES", Scene.ui.m_NowScoreTitle.text);
	}

	[Fact]
	public void TheSpecialModeHidesAQuarterOfNewTilesUntilTheyMerge()
	{
		Account("\"unlocklevel\": 20");
		Scene.Boot();
		ToLobby();
		Tap(Scene.lobby.m_RBtn);
		Tap(Scene.select.m_RSBtn);
		Transform boxes = Scene.game.m_BoxParent;
		// Lists the active boxes under m_BoxParent, rebuilt on every call.
		Func<Box[]> tiles = () => Enumerable.Range(0, boxes.childCount).Select(i => boxes.GetChild(i).GetComponent<Box>()).Where(b => b.gameObject.activeSelf).ToArray();
		int made = 0, hidden = 0, revealed = 0;
		for (int i = 0; i < 50; i++)
		{
			// Records each box's question mark and value before the swipe, keyed by the box object
			// itself.
			var was = tiles().ToDictionary(b => b, b => (b.m_QuesSpr.gameObject.activeSelf, b.m_Value));
			Scene.Swipe(new[] { "left", "up", "right", "down" }[i % 4]);
			foreach (Box b in tiles())
			{
				bool q = b.m_QuesSpr.gameObject.activeSelf;
				// A box shows its question mark exactly when the board reports "?" at its cell.
				Assert.Equal(q, Scene.Board()[b.m_nowY, b.m_nowX] == "?");
				// A box absent before the swipe is new and counts toward made and hidden. A box
				// whose value changed has merged and must be shown, counting a reveal if it was
				// hidden. Any other box keeps its mark.
				if (!was.ContainsKey(b))
				{
					made++;
					hidden += q ? 1 : 0;
				}
				else if (was[b].Item2 != b.m_Value)
				{
					Assert.False(q);
					revealed += was[b].Item1 ? 1 : 0;
				}
				else
					Assert.Equal(was[b].Item1, q);
			}
		}
		// Between 15 and 35 percent of new tiles start hidden; for example, 12 hidden of 48 made
		// gives 25.
		Assert.InRange(hidden * 100 / made, 15, 35);
		Assert.True(revealed > 0);
		string board = Cells();
		Assert.Contains("?", board);
		// The hidden tiles and the special mode survive a restart, and the first finished game
		// shows a new best.
		NewRun();
		Assert.Equal(board, Cells());
		Assert.Equal(GameStates.GameMode.Special, GameStates.m_Mode);
		TimeOut();
		Assert.StartsWith("[FF4747FF]New![-]Best score:", Scene.ui.m_OverBestScoreTxt.text);
	}

	// a move-mode game saved after the given moves, with two 1024 tiles side by side in the top row
	static void SavedMoveGame(long moves)
	{
		P7ASave save = P7ASave.instance;
		save.isPlayGame = true;
		save.isMode = GameStates.GameMode.RankMove;
		save.isnowmovecount = moves;
		save.isnowtimer = 100;
		save.SaveBoxState = new safeLong[,] { { 1024, 0, 0, 0 }, { 1024, 1, 0, 0 } };
		P7ASave.save();
	}

	[Fact]
	public void TheMoveModeEndsAt2048AndKeepsTheFewestMoves()
	{
		// bestMove 99399 shows as MIN MOVES 600, since 99999 − 99399 = 600.
		Account("\"unlocklevel\": 20, \"bestMove\": 99399");
		SavedMoveGame(500);
		Scene.Boot();
		UIControl ui = Scene.ui;
		Assert.Equal("NOW MOVES, 500, MIN MOVES, 600", Text(ui.m_NowScoreTitle, ui.m_NowScoreTxt, ui.m_MaxScoreTitle, ui.m_MaxScoreTxt));
		// Merging the two 1024 tiles makes 2048 and ends the game at 501 moves. That is a new
		// fewest, stored as 99999 − 501 = 99498 on the server and on the daily board.
		Scene.Swipe("left");
		Assert.Equal("2048", Scene.Board()[0, 0]);
		Assert.True(ui.m_OverBtn.activeInHierarchy);
		Assert.Equal("Moves:501, [FF4747FF]New![-]Fewest moves:501, 501", Text(ui.m_OverScoreTxt, ui.m_OverBestScoreTxt, ui.m_MaxScoreTxt));
		Assert.Equal(99498, Server()["bestMove"].AsLong);
		GameServer.retreiveLeaderboard("dailyMmove", (e, m) => { });
		Assert.Equal(99498, GameServer.readMyLongScore("dailyMmove"));

		// A later game ending at 701 moves leaves the fewest at 501 and the server value
		// unchanged.
		SavedMoveGame(700);
		NewRun();
		Scene.Swipe("left");
		Assert.Equal("Moves:701, Fewest moves:501", Text(Scene.ui.m_OverScoreTxt, Scene.ui.m_OverBestScoreTxt));
		Assert.Equal(99498, Server()["bestMove"].AsLong);
	}

	[Fact]
	public void ASaveWhoseHashDoesNotMatchIsReplacedByTheBackup()
	{
		Scene.Boot();
		Scene.Swipe("left");
		NewRun();
		string board = Cells();
		Scene.Swipe("up");
		Assert.NotEqual(board, Cells());
		JSONClass save = (JSONClass)Save();
		// Changing gem without a matching hash makes the next start reject the save and load the
		// backup, whose board is the one from before the last swipe.
		save["gem"].AsInt = 999;
		PlayerPrefs.SetString("data", StringCipher.Encrypt(save.ToString()));
		NewRun();
		Assert.Equal(board, Cells());

		// With an unreadable save and no backup, the next start begins a fresh game whose Count is
		// 2, with a score of 0.
		PlayerPrefs.SetString("data", "not a save");
		PlayerPrefs.DeleteKey("backup");
		NewRun();
		Assert.Equal(2, Count(Values()));
		Assert.Equal("0", Scene.ui.m_NowScoreTxt.text);
	}

	[Fact]
	public void AnOwnedThemeIsOpenFromTheStartAndItsGameResumesWithItsSize()
	{
		Account("\"unlocklevel\": 25", "SP002");
		Scene.Boot();
		ToLobby();
		// With SP002 owned and 25 plays, Sheep is unlocked and 5x5 is open, so Sheep starts on 5x5
		// without a confirm. It resumes with its size, background and music.
		Assert.False(Scene.lobby.m_SheepLockObj.activeSelf);
		Tap(Scene.lobby.m_TypeRArraw);
		Tap(Scene.lobby.m_SBtn);
		Assert.False(Scene.confirm.gameObject.activeInHierarchy);
		Assert.Equal(5, Values().GetLength(0));
		Scene.Swipe("down");
		string board = Cells();
		NewRun();
		Assert.Equal(board, Cells());
		Assert.Equal("sheepBG SheepBGM", Scene.game.m_BG.spriteName + " " + MasterAudio.currentPlaylist);
	}

	[Fact]
	public void BelowTenPlaysTheLobbyButtonsStayHiddenAndTheOtherButtonsOpenTheirPanels()
	{
		Account("\"unlocklevel\": 7");
		Scene.Boot();
		UIControl ui = Scene.ui;
		// At 7 plays the lobby and menu buttons are hidden, while the remove-tile tooltip still
		// appears.
		Assert.False(ui.m_BackLobbyBtn.gameObject.activeInHierarchy || ui.m_BackMenuBtn.gameObject.activeInHierarchy);
		Assert.True(UICamera.Press(ui.m_EliminateBoxBtn, true));
		Scene.Frames(35);
		Assert.Equal("【[CCCC00]Remove tile[-]】\nTap a tile to remove it.", UITooltip.shownText);
		UICamera.Press(ui.m_EliminateBoxBtn, false);
		Assert.Null(UITooltip.shownText);

		GameObject[] masks = { NewMail.instance.m_NewMailMask[0], NewAtvice.instance.m_NewTrophyMask[0], NewAtvice.instance.m_NewDailyMask[0] };
		UISprite[] buttons = { ui.m_ShopBtn, ui.m_TrophyMissionBtn, ui.m_DailyMissionBtn };
		GameObject[] panels = { ui.m_ShopPanel, ui.m_TrophyPanel, ui.m_DailyPanel };
		for (int i = 0; i < 3; i++)
		{
			// Each new-item mask is shown first and must be cleared by opening its panel.
			masks[i].SetActive(true);
			Tap(buttons[i]);
			Assert.True(panels[i].activeInHierarchy);
			Assert.False(masks[i].activeSelf);
		}
	}

	[Fact]
	public void OfflineTheMenuButtonsOfferToLogInAgain()
	{
		GameServer.Online = false;
		Scene.Boot();
		Assert.Equal(GameStates.Network.Off, GameStates.m_Network);
		Scene.Swipe("left");
		string board = Cells();
		// Offline, the rank button offers to log in, and a no keeps the game offline.
		Tap(Scene.ui.m_RankBtn);
		Assert.Equal(TextLocalization.Language.text("offlineFeatures"), Scene.confirm.message.text);
		Tap(Scene.confirm.noButton);
		Assert.Equal(GameStates.Network.Off, GameStates.m_Network);

		GameServer.Online = true;
		// Once the server is back, a yes on the shop prompt logs in and leaves the board
		// unchanged.
		Tap(Scene.ui.m_ShopBtn);
		Tap(Scene.confirm.yesButton);
		Assert.Equal(GameStates.Network.On, GameStates.m_Network);
		Assert.Equal(board, Cells());
	}

	[Fact]
	public void AThemeStaysLockedWithTooFewGemsWhenTheServerRefusesOrThePlayerSaysNo()
	{
		Account("\"unlocklevel\": 10, \"gem\": 25");
		Scene.Boot();
		ToLobby();
		LobbyUI lobby = Scene.lobby;
		// With 25 gems the Sheep unlock fails with a notice and the lock stays.
		Tap(lobby.m_SBtn);
		Tap(Scene.confirm.yesButton);
		Assert.Equal("Not enough gems to unlock.", Scene.effects.noticeLabel.text);
		Assert.True(lobby.m_SheepLockObj.activeSelf);

		GameServer.Online = false;
		// Offline, a yes leaves no Loading object behind. Online, a no keeps Lokki locked and the
		// lobby shown, and the server keeps 25 gems and no SP001.
		Tap(lobby.m_LBtn);
		Tap(Scene.confirm.yesButton);
		Assert.Null(GameObject.Find("Loading"));
		GameServer.Online = true;
		Tap(lobby.m_LBtn);
		Tap(Scene.confirm.noButton);
		Assert.True(lobby.m_LokkiLockObj.activeSelf && lobby.gameObject.activeInHierarchy);
		Assert.Equal(25, Server()["gem"].AsInt);
		Assert.Equal(0, GameServer.ItemList["SP001"].AsInt);
	}

	[Fact]
	public void TheLobbyShowsTheBiggerSizesByPlayedCountAndTheirBests()
	{
		Account("\"unlocklevel\": 30, \"bestGS5\": 500, \"bestGL5\": 32, \"bestGS6\": 600, \"bestGL6\": 64, \"bestLL\": 512");
		Scene.Boot();
		ToLobby();
		LobbyUI lobby = Scene.lobby;
		// At 30 plays 5x5 and 6x6 are shown, but 8x8 is not.
		Assert.True(lobby.m_5x5.activeSelf && lobby.m_6x6.activeSelf);
		Assert.False(lobby.m_8x8.activeSelf);
		Assert.Equal("1512 22", lobby.m_LokkiTexture.spriteName + " " + lobby.m_SheepTexture.spriteName);
		// the arrow stops at the last size shown
		for (int i = 0; i < 4; i++)
			Tap(lobby.m_TypeRArraw);
		// Four right taps stop on 6x6 with its bests, and one left tap shows the 5x5 bests.
		Assert.Equal("600, 64", Text(lobby.m_BestScoreTxt, lobby.m_BestLevelTxt));
		Assert.Contains("drag: m_ModeScrollView=m_GBtn m_TypeScrollView=m_6x6", Scene.Screen());
		Tap(lobby.m_TypeLArraw);
		Assert.Equal("500, 32", Text(lobby.m_BestScoreTxt, lobby.m_BestLevelTxt));
		for (int i = 0; i < 3; i++)
			Tap(lobby.m_ModeRArraw);
		// In the move mode with no bestMove, the best shows as dashes.
		Assert.Equal("Moves, ----", Text(lobby.m_ScoreTitle, lobby.m_BestScoreTxt));
		Tap(lobby.m_ShopBtn);
		Assert.Equal("CircleBtn", lobby.m_ShopBtn.spriteName);
	}
}
