/*
 * Tests play real games on the screen. Play reads the tile values, tries every direction with
 * GameTest.Slide and swipes one that changes the board, first storing the board and the score text
 * in before and scores so that undo and continue can be compared with them. Account sets up the
 * server account before Scene.Boot, and Server logs Tester in again afterwards to read the stats
 * and leaderboard score the server kept. Until runs frames, up to 5000, until a panel shows.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

// The game itself: the classic game, game over and continue, undo, removing a tile, restart
public class GameTests : GameTest
{
	/// <summary>
	/// Entry i is the board and score text just before the i-th swipe of Play, so the last entry is
	/// what one undo or a gem continue should bring back.
	/// </summary>
	readonly List<long[,]> before = new List<long[,]>();
	readonly List<string> scores = new List<string>();

	// the account as earlier games left it on the server: played count, gems and bought items
	static void Account(int plays, int gem, params string[] items)
	{
		GameServer.Login("Tester", (e, s) => { });
		JSONClass r = new JSONClass();
		// The first report gives 100 gems to pay for the items. The second sets the gem count
		// asked for, which the undo test relies on by starting from exactly 65535.
		r["gem"].AsInt = 100;
		GameServer.reportBattle(r, (e, s) => { });
		foreach (string item in items) GameServer.itemQuery(new ItemQuery(ItemAction.buy, item, 1), (e, m) => { });
		r["gem"].AsInt = gem;
		r["unlocklevel"].AsInt = plays;
		GameServer.reportBattle(r, (e, s) => { });
		GameServer.Release();
	}

	// what the server holds for the player: stats, and the score on a leaderboard
	static JSONClass Server(string board, out long score)
	{
		JSONClass stats = null;
		GameServer.Login("Tester", (e, s) => stats = s);
		GameServer.retreiveLeaderboard(board, (e, m) => { });
		score = GameServer.readMyLongScore(board);
		return stats;
	}

	// swipes until done() (true) or the game stops (false): greedy keeps cells empty (up only when nothing else moves), else fills them
	bool Play(Func<bool> done, bool greedy)
	{
		while (!done())
		{
			long[,] b = Values();
			string dir = null;
			int best = 0;
			foreach (string d in new[] { "down", "left", "right", "up" })
			{
				long p;
				long[,] n = Slide(b, d, out p);
				int v = greedy ? n.Length - Count(n) : Count(n);
				// Directions are tried down, left, right, up. The first one that moves the board
				// is kept, and a later one replaces it only if it is not up and scores strictly
				// more, so ties stay with the earlier direction and up is chosen only when nothing
				// else moves. Greedy scores empty cells (n.Length counts every cell); otherwise
				// filled cells score, which drives the board to a stuck state.
				if (Differs(n, b) && (dir == null || d != "up" && v > best)) { dir = d; best = v; }
			}
			// False means Play stopped without swiping: no direction moves, or the time-out
			// continue panel is up.
			if (dir == null || Continue()) return false;
			before.Add(b);
			scores.Add(Scene.ui.m_NowScoreTxt.text);
			Scene.Swipe(dir);
		}
		return true;
	}

	static bool Differs(long[,] a, long[,] b)
	{
		for (int y = 0; y < a.GetLength(0); y++)
			for (int x = 0; x < a.GetLength(1); x++)
				if (a[y, x] != b[y, x]) return true;
		return false;
	}

	static long Max(long[,] b)
	{
		long m = 0;
		foreach (long v in b) m = Math.Max(m, v);
		return m;
	}

	static void Until(Func<bool> shown)
	{
		for (int i = 0; i < 5000 && !shown(); i++) Scene.Frames(1);
		Assert.True(shown());
	}

	static void Yes(string button)
	{
		Assert.True(Scene.Tap(button));
		Assert.True(Scene.Tap("yesButton"));
	}

	static Box Tile()
	{
		for (int i = 0; ; i++)
		{
			Box box = Scene.game.m_BoxParent.GetChild(i).GetComponent<Box>();
			if (box.gameObject.activeInHierarchy) return box;
		}
	}

	static string Notice() { return Scene.effects.noticeLabel.gameObject.activeInHierarchy ? Scene.effects.noticeLabel.text : null; }
	static float Time() { return float.Parse(Scene.ui.m_GameTimeTxt.text); }
	static bool Continue() { return Scene.ui.m_ContinueGamePanel.activeInHierarchy; }
	static bool Over() { return Scene.ui.m_OverBtn.activeInHierarchy; }
	static int Gem() { long s; return Server("x", out s)["gem"].AsInt; }

	[Fact]
	public void AClassicGameStartsFromTheLobbyOnTheSizeChosen()
	{
		Account(30, 0);
		Scene.Boot();
		Yes("m_BackMenuBtn");
		Scene.Frames(30);
		Assert.True(Scene.lobby.gameObject.activeSelf);
		Assert.True(Scene.lobby.m_5x5.activeSelf && Scene.lobby.m_6x6.activeSelf);
		Assert.False(Scene.lobby.m_8x8.activeSelf);
		// Two taps on the right arrow pick 6x6. That board starts with two tiles, a score of 0 and
		// between 9 and 10 seconds, which fall by about one second, to one decimal, over 50
		// frames.
		Assert.True(Scene.Tap("m_TypeRArraw") && Scene.Tap("m_TypeRArraw") && Scene.Tap("m_GBtn"));
		Scene.Frames(30);
		Assert.False(Scene.lobby.gameObject.activeSelf);
		Assert.Equal(6, Values().GetLength(0));
		Assert.Equal(2, Count(Values()));
		Assert.Equal("0", Scene.ui.m_NowScoreTxt.text);
		float t = Time();
		Assert.InRange(t, 9f, 10f);
		Scene.Frames(50);
		Assert.Equal(t - 1f, Time(), 1);
	}

	[Fact]
	public void ASwipeThatMovesNothingAddsNoTileAndANewTopTileAddsTime()
	{
		Scene.Boot();
		string still = null;
		// Greedy moves are played one at a time until some direction leaves the board as it is;
		// swiping that way must add no tile and change no score.
		while (still == null)
		{
			long p;
			foreach (string d in new[] { "up", "down", "left", "right" })
				if (!Differs(Slide(Values(), d, out p), Values())) still = d;
			int moves = before.Count;
			if (still == null) Play(() => before.Count > moves, true);
		}
		long[,] b = Values();
		string score = Scene.ui.m_NowScoreTxt.text;
		Scene.Swipe(still);
		Assert.False(Differs(b, Values()));
		Assert.Equal(score, Scene.ui.m_NowScoreTxt.text);

		Play(() => Max(Values()) >= 8, true);
		Assert.Equal("+ 8 sec", Scene.effects.effectLabel.text);
		Assert.Contains("AddTime", MasterAudio.playedSounds);
		Assert.True(Time() > 10);
		Assert.Equal(Scene.ui.m_NowScoreTxt.text, Scene.ui.m_MaxScoreTxt.text);
	}

	[Fact]
	public void TheClassicGameShowsTheTileEffectOnceFrom512()
	{
		int shown = 0, seed = 4;
		bool was = false;
		// count only notes when the effect turns on and always returns false, so it never ends
		// Play by itself.
		Func<bool> count = () =>
		{
			bool now = Scene.game.m_Effect[0].gameObject.activeSelf;
			if (now && !was) shown++;
			was = now;
			return false;
		};
		// A seed whose game stops before 512 is dropped: the engine errors so far are checked, and
		// the scene restarts with the next seed, 5, then 6 and so on.
		do
		{
			Assert.Empty(Engine.errors);
			Scene.Reset(++seed);
			Scene.Setup("Tester");
			Scene.Boot();
			shown = 0;
		} while (!Play(() => count() || Max(Values()) >= 512, true));
		Assert.Equal(1, shown);
		Assert.Equal("512", Scene.game.m_Effect[0].BoxValue.text);
		Assert.Equal("+ 512 sec", Scene.effects.effectLabel.text);
		int moves = before.Count;
		Play(() => count() || before.Count > moves + 20, true);
		Assert.Equal(1, shown);
	}

	[Fact]
	public void ThemesShowTheirTileSpritesBackgroundAndMusic()
	{
		Account(10, 0, "SP001", "SP002");
		Scene.Boot();
		foreach (string theme in new[] { "1", "2" })
		{
			Yes("m_BackMenuBtn");
			Scene.Frames(30);
			Assert.True(Scene.Tap(theme == "1" ? "m_LBtn" : "m_SBtn"));
			Scene.Frames(30);
			Assert.Equal(theme == "1" ? "lokkiBG" : "sheepBG", Scene.game.m_BG.spriteName);
			Assert.Equal(theme == "1" ? "LokkiBGM" : "SheepBGM", MasterAudio.currentPlaylist);
			Play(() => Max(Values()) >= 8, true);
			for (int i = 0; i < Scene.game.m_BoxParent.childCount; i++)
			{
				Box box = Scene.game.m_BoxParent.GetChild(i).GetComponent<Box>();
				if (!box.gameObject.activeSelf) continue;
				// Each tile shows the theme's sprite, named by the theme digit and the value, such
				// as 18 for an 8 in theme 1, and hides its number.
				Assert.Equal(theme + box.m_Value, box.m_ChangeSpr.spriteName);
				Assert.True(box.m_ChangeSpr.gameObject.activeSelf);
				Assert.False(box.m_ValueTxt.gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void WhenTimeRunsOutNoEndsTheGameAndTheServerHoldsIt()
	{
		Scene.Boot();
		Play(() => Scene.ui.m_NowScoreTxt.text != "0", true);
		Until(Continue);
		Assert.Equal("10", Scene.ui.m_ContinueGameTimeTxt.text);
		long level = Max(Values()), score = long.Parse(Scene.ui.m_NowScoreTxt.text);
		// Both offers come from the largest tile. A 4 gives max(8, 4) = 8 seconds and costs max(1,
		// 4 / 10) = 1 gem; a 64 would give 64 seconds for 6 gems.
		Assert.Equal("Continue the game? Get " + Math.Max(8, level) + " more seconds.", Scene.ui.m_ContinueGameTxt.text);
		Assert.Equal(Math.Max(1, level / 10).ToString(), Scene.ui.m_ContinueGameGemValue.text);
		Assert.True(Scene.Tap("m_NoBtn"));
		Assert.True(Over());
		Assert.False(Continue());
		Assert.Equal("Score:" + score, Scene.ui.m_OverScoreTxt.text);
		// The first game on a fresh account is a new best and counts one play. The server's best
		// score and its daily leaderboard score both equal it.
		Assert.Equal("[FF4747FF]New![-]Best score:" + score, Scene.ui.m_OverBestScoreTxt.text);
		Assert.Equal("Trophies unlocked!", Notice());
		Assert.True(Scene.game.m_UnLockControl.gameObject.activeSelf && Scene.game.m_UnLockControl.m_TrophyBtn.gameObject.activeSelf);
		long board;
		JSONClass stats = Server("dailyGscore", out board);
		Assert.Equal(1, stats["unlocklevel"].AsInt);
		Assert.Equal(score, stats["bestGS"].AsLong);
		Assert.Equal(score, board);
	}

	[Fact]
	public void AStuckBoardContinuedWithGemsComesBackFromBeforeTheLastMove()
	{
		Scene.Boot();
		Assert.False(Play(() => false, false));
		// A 64 tile costs 6 gems and returns 64 seconds; 1024 returns the cap of 512. A fresh
		// account starts with 30 gems. Once no move is left, the extra up swipe is what brings the
		// continue offer.
		long level = Max(Values()), cost = Math.Max(1, level / 10), time = Math.Max(8, Math.Min(512, level));
		Scene.Swipe("up");
		Assert.True(Continue());
		Assert.True(Scene.Tap("m_YesBtn"));
		Assert.False(Continue());
		Assert.Equal(30 - cost, (int)P7ASave.instance.gem);
		Assert.Equal(30 - cost, Gem());
		Assert.False(Differs(before[before.Count - 1], Values()));
		Assert.Equal(scores[scores.Count - 1], Scene.ui.m_NowScoreTxt.text);
		Assert.Equal(time - 0.6f, Time(), 1);
		Assert.False(Play(() => false, false));
		Scene.Swipe("up");
		Assert.False(Continue());
		Assert.True(Over());
	}

	[Fact]
	public void ATimedOutGameContinuesOnItsBoardAndWithoutGemsTheCountdownEndsIt()
	{
		Account(0, 1);
		Scene.Boot();
		Until(Continue);
		long[,] b = Values();
		Assert.True(Scene.Tap("m_YesBtn"));
		// One gem pays the small continue, leaving 0, and the same board goes on with 8 seconds
		// less about 0.6.
		Assert.Equal(0, (int)P7ASave.instance.gem);
		Assert.False(Differs(b, Values()));
		Assert.Equal(8f - 0.6f, Time(), 1);
		Until(Over);
		Assert.False(Continue());

		Assert.True(Scene.Tap("m_OverBtn"));
		Assert.False(Over());
		Assert.Equal(2, Count(Values()));
		Assert.Equal("0", Scene.ui.m_NowScoreTxt.text);
		Until(Continue);
		Assert.True(Scene.Tap("m_YesBtn"));
		// Without gems, the refusal keeps the continue panel up until its countdown ends the game.
		Assert.Equal("Not enough gems.", Notice());
		Assert.True(Continue());
		Until(Over);
		Assert.False(Continue());
	}

	[Fact]
	public void PlayedCountsShowTheirUnlockGuidesAndNotices()
	{
		// Each account finishes one more game. At 2 plays the daily quests notice shows, 4 gives
		// undo, 6 remove tile, 9 the lobby button, 14 the 15-game notice and 39 the master notice.
		// 41 gets none, and unlocklevel stops at 41. Only the first four show a guide, and tapping
		// it closes the guide and shows its button.
		string[] notices = { "Daily quests unlocked!", "Undo unlocked!", "Remove tile unlocked!", "Lobby button unlocked!", "15 games played!", "40 games played. You are a master!", null };
		int[] counts = { 2, 4, 6, 9, 14, 39, 41 };
		for (int i = 0; i < counts.Length; i++)
		{
			Scene.Reset(7);
			Scene.Setup("Tester");
			Account(counts[i], 0);
			Scene.Boot();
			Until(Continue);
			Assert.True(Scene.Tap("m_NoBtn"));
			Assert.Equal(notices[i], Notice());
			long s;
			Assert.Equal(Math.Min(41, counts[i] + 1), Server("x", out s)["unlocklevel"].AsInt);
			UnlockBoot unlock = Scene.game.m_UnLockControl;
			Assert.Empty(Engine.errors);
			Assert.Equal(i < 4, unlock.gameObject.activeSelf);
			if (i >= 4) continue;
			GameObject guide = new[] { unlock.m_DailyBtn, unlock.m_BackItemBtn, unlock.m_EliminateItemBtn, unlock.m_BackLobbyBtn }[i].gameObject;
			Assert.True(guide.activeSelf);
			Assert.True(UICamera.Tap(guide));
			Assert.False(unlock.gameObject.activeSelf);
			GameObject shown = new[] { Scene.ui.m_DailyMissionBtn.gameObject, Scene.ui.m_BackBoxBtn, Scene.ui.m_EliminateBoxBtn, Scene.ui.m_BackLobbyBtn.gameObject }[i];
			Assert.True(shown.activeSelf);
		}
	}

	[Fact]
	public void UndoPaysAndBringsBackTheBoardAndScoreUpTo15MovesBack()
	{
		Account(5, 65535);
		Scene.Boot();
		// Seventeen swipes fill before. Undo number i restores before[17 − i], so fifteen undos
		// reach before[2] and a sixteenth finds nothing. Each undo costs double the last, 1, 2, 4
		// and so on, so after i undos 65535 − (2^i − 1) = 65536 − 2^i gems remain and the button
		// shows the next price, 2^i. After 15 undos, the save and the server both hold 32768.
		Play(() => before.Count == 17, true);
		for (int i = 1; i <= 15; i++)
		{
			Assert.True(Scene.Tap("m_BackBoxBtn"));
			Assert.False(Differs(before[17 - i], Values()));
			Assert.Equal(scores[17 - i], Scene.ui.m_NowScoreTxt.text);
			Assert.Equal(65536 - (1 << i), (int)P7ASave.instance.gem);
			Assert.Equal((1 << i).ToString(), Scene.ui.m_BackBoxTxt.text);
		}
		Assert.Equal(32768, Gem());
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.Equal("Nothing to undo.", Notice());
	}

	[Fact]
	public void UndoRefusesWithoutGemsAndWhenTheServerIsUnreachable()
	{
		Account(5, 1);
		Scene.Boot();
		Play(() => before.Count == 1, true);
		long[,] b = Values();
		GameServer.Online = false;
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.Equal("Connection failed. Please try again.", Notice());
		Assert.False(Differs(b, Values()));
		GameServer.Online = true;
		// the server holds fewer gems than the save: it refuses, and the undo can be tried again
		GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", 1), (e, m) => Assert.Null(e));
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.Equal("Connection failed. Please try again.", Notice());
		Assert.False(Differs(b, Values()));
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gem", 1), (e, m) => Assert.Null(e));
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.False(Differs(before[0], Values()));
		Assert.Equal(0, Gem());
		// After one more swipe the save holds 0 gems, so the undo is refused and the board stays
		// as it is.
		Play(() => before.Count == 2, true);
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.Equal("Not enough gems.", Notice());
		Assert.True(Differs(before[1], Values()));
	}

	[Fact]
	public void OfflineUndoAsksToLogInAgainAndGamesDoNotCount()
	{
		Account(5, 1);
		Scene.Boot();
		// The second Boot starts offline. A game played then neither adds to the play count nor
		// shows a notice, undo asks to log in again, and the server's unlocklevel stays at 5 even
		// after that login.
		GameServer.Online = false;
		Scene.Boot();
		Until(Continue);
		Assert.True(Scene.Tap("m_NoBtn"));
		Assert.True(Over());
		Assert.Equal(5, (int)P7ASave.instance.PlayCount);
		Assert.Null(Notice());
		Assert.True(Scene.Tap("m_OverBtn"));
		Assert.True(Scene.Tap("m_BackBoxBtn"));
		Assert.Equal("This needs a connection. Log in again?", Scene.confirm.message.text);
		GameServer.Online = true;
		Assert.True(Scene.Tap("yesButton"));
		Assert.Equal(GameStates.Network.On, GameStates.m_Network);
		long s;
		Assert.Equal(5, Server("x", out s)["unlocklevel"].AsInt);
	}

	[Fact]
	public void RemovingATileFromAResumedGamePaysTheNewGamePriceAndTakesTheTileTappedOnTheBoardAway()
	{
		Account(7, 1);
		Scene.Boot();
		// the next start resumes the game
		Scene.Boot();
		Assert.Equal("1", Scene.ui.m_EliminateBoxTxt.text);
		Assert.True(Scene.Tap("m_EliminateBoxBtn"));
		Assert.False(Scene.ui.gameObject.activeSelf);
		Assert.True(Scene.game.m_EliminateCloseBtn.activeInHierarchy);
		// the last tile of the board, as the screen shows it while a tile is chosen
		string[,] cells = Scene.Board();
		int r = 0, c = 0;
		for (int y = 0; y < 4; y++)
			for (int x = 0; x < 4; x++)
				if (cells[y, x] != null) { r = y; c = x; }
		// Each screen line holds six characters per cell, so the cell at row r, column c is the
		// text at 6 * c. The tap name counts rows and columns from 1.
		Assert.Equal(cells[r, c], Scene.Screen().Split('\n')[r].Substring(6 * c, 6).Trim());
		Assert.True(Scene.Tap((r + 1) + "," + (c + 1)));
		Assert.Equal(0, (int)P7ASave.instance.gem);
		Assert.Equal(0, Gem());
		Assert.Null(Scene.Board()[r, c]);
		Assert.Equal(1, Count(Values()));
		Assert.True(Scene.ui.gameObject.activeSelf);
		Assert.False(Scene.game.m_EliminateCloseBtn.activeInHierarchy);
		Assert.True(Play(() => before.Count == 1, true));
		Assert.Equal(2, Count(Values()));
	}

	[Fact]
	public void RemovingATileCanBeCancelledAndNeedsTheServerGemsAndTwoTiles()
	{
		Account(7, 1);
		Scene.Boot();
		Assert.True(UICamera.Tap(Tile().gameObject));
		Scene.Frames(30);
		Assert.Equal(2, Count(Values()));
		Assert.True(Scene.Tap("m_EliminateBoxBtn"));
		Assert.True(Scene.Tap("m_EliminateCloseBtn"));
		Assert.True(Scene.ui.gameObject.activeSelf);
		Assert.False(Scene.game.m_EliminateCloseBtn.activeInHierarchy);

		Assert.True(Scene.Tap("m_EliminateBoxBtn"));
		GameServer.Online = false;
		Assert.True(UICamera.Tap(Tile().gameObject));
		Scene.Frames(30);
		Assert.Equal("Connection failed. Please try again.", Notice());
		Assert.Equal(2, Count(Values()));
		GameServer.Online = true;
		Assert.True(UICamera.Tap(Tile().gameObject));
		Scene.Frames(30);
		Assert.Equal(1, Count(Values()));
		Assert.True(Scene.Tap("m_EliminateBoxBtn"));
		Assert.Equal("Not enough gems.", Notice());
		// With one gem rewarded through the offerwall, the refusal turns to the tile count: one
		// tile is too few to remove.
		ZallaDexAds.OfferwallButton.Reward(1);
		Scene.Frames(150);
		Assert.True(Scene.Tap("m_EliminateBoxBtn"));
		Assert.Equal("Not enough tiles to remove.", Notice());
	}

	[Fact]
	public void RestartAsksReportsTheGameAndStartsANewBoard()
	{
		Scene.Boot();
		Play(() => Scene.ui.m_NowScoreTxt.text != "0", true);
		long[,] b = Values();
		string score = Scene.ui.m_NowScoreTxt.text;
		Assert.True(Scene.Tap("m_ReturnBtn"));
		Assert.Equal("Restart this game?", Scene.confirm.message.text);
		Assert.True(Scene.Tap("noButton"));
		Assert.False(Differs(b, Values()));
		Yes("m_ReturnBtn");
		Assert.Equal(2, Count(Values()));
		Assert.Equal("0", Scene.ui.m_NowScoreTxt.text);
		Assert.InRange(Time(), 9f, 10f);
		long board;
		// Restarting reports the game: the server's best and its daily leaderboard now hold the
		// score the game had.
		Assert.Equal(score, Server("dailyGscore", out board)["bestGS"].Value);
		Assert.Equal(score, board.ToString());
	}
}
